/*
 * Builds the after-purchase dialog from a prefab. It fills in the message, loads the item icon
 * asynchronously and, for counted item types, shows how many the player holds. Its yes button
 * first raises OnYesClickEvent and then may start the purchase-finished tutorial for accessories
 * or dresses. Callers therefore subscribe to OnYesClickEvent on the returned instance.
 */
using System;
using System.Linq;
using UnityEngine;

public class CompleteDialog : MonoBehaviour
{
	public GameObject tutorialPrefab;

	public event Action OnYesClickEvent;

	public static CompleteDialog PopupCompleteDialog(GameObject dialogPrefab, ShopDB.DATA_SHOP shopData)
	{
		GameObject dialogObject = UnityEngine.Object.Instantiate(dialogPrefab) as GameObject;
		CompleteDialog dialog = dialogObject.GetComponent<CompleteDialog>();
		dialog.transform.FindChild("messageLabel").GetComponent<UILabel>().text = shopData.item_name + "\n購入したにゃ";
		int iconId = shopData.item_id;
		if (shopData.item_type == (int)RewardTypeConst.REWARD_TYPE_GOLDBELL)
		{
			// Gold bell icons are capped at id 4, so item_id 7 loads icon 4 while ids up to 4 keep
			// their own.
			iconId = Mathf.Min(4, iconId);
		}
		UI2DSprite iconSprite = dialog.transform.FindDeepChild("icon").GetComponent<UI2DSprite>();
		// The sprite arrives through the callback and is set through nextSprite, possibly after
		// this method has returned.
		Util.getRewardSprite(delegate(Sprite loadSprite)
		{
			iconSprite.nextSprite = loadSprite;
		}, shopData.item_type, iconId, "s");
		bool showCount = CompleteDialog.ShowItemCount(shopData);
		dialog.transform.FindDeepChild("countBG").gameObject.SetActive(showCount);
		if (showCount)
		{
			// Shows the amount held when the popup opens, e.g. "×12", read from the user status.
			dialog.transform.FindDeepChild("countLabel").GetComponent<UILabel>().text = "×" + LoadDataBase<UserData>.Instance.status.GetHasCount(shopData.item_type, shopData.item_id);
		}
		SimpleButton yesButton = dialog.transform.FindDeepChild("buttonYes").GetComponent<SimpleButton>();
		yesButton.onClickEvent.AddListener(delegate
		{
			if (dialog.OnYesClickEvent != null)
			{
				dialog.OnYesClickEvent();
			}
			// At most one tutorial starts per click. The accessory one wins when both are enabled,
			// and the dress one also needs DRESSUP_START to be disabled.
			if (Tutorial.getEnable(TutorialState.BUY_ACCESSORY_FINISH))
			{
				Tutorial.Instantiate(dialog.tutorialPrefab, TutorialState.BUY_ACCESSORY_FINISH, delegate
				{
					// When the tutorial finishes, all four steps of the accessory purchase flow
					// are stored as done.
					PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.MENU_TO_BUY_ACCESSORY), 1);
					PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.SELECT_BUY_ACCESSORY), 1);
					PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.BUY_COMFIRM_ACCESSORY), 1);
					PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.BUY_ACCESSORY_FINISH), 1);
				}, TutorialCtrlState.TUTORIAL_SHOT, null, true);
			}
			else if (!Tutorial.getEnable(TutorialState.DRESSUP_START) && Tutorial.getEnable(TutorialState.BUY_DRESS_FINISH))
			{
				Tutorial.Instantiate(dialog.tutorialPrefab, TutorialState.BUY_DRESS_FINISH, delegate
				{
					PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.MENU_TO_BUY_DRESS), 1);
					PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.SELECT_BUY_DRESS), 1);
					PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.BUY_COMFIRM_DRESS), 1);
					PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.BUY_DRESS_FINISH), 1);
				}, TutorialCtrlState.TUTORIAL_SHOT, null, true);
			}
		});
		return dialog;
	}

	private static bool ShowItemCount(ShopDB.DATA_SHOP shopData)
	{
		int[] countedTypes = new int[]
		{
			(int)RewardTypeConst.REWARD_TYPE_BELL,
			(int)RewardTypeConst.REWARD_TYPE_GOLDBELL,
			(int)RewardTypeConst.REWARD_TYPE_CAN
		};
		// True for the bell, gold bell and can types, and for the item type with any id except 1;
		// every other type hides the count.
		return countedTypes.Any((int i) => i == shopData.item_type) || (shopData.item_type == (int)RewardTypeConst.REWARD_TYPE_ITEM && shopData.item_id != 1);
	}
}
