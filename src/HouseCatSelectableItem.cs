/*
 * Draws one house cat slot and wires its main button and icon plate from the id that Setup stored.
 * A positive id shows an animated cat. Id 3 is locked with the disable sprite, and any other
 * positive id gets the delete sprite and a confirm dialog that leads to DeleteHouseCat. Id 0 shows
 * the house cat reward icon and switches home into cat selection mode. A negative id opens the
 * shop's exchange tab. Start builds the view once from the stored id.
 */
using System;
using UnityEngine;

public class HouseCatSelectableItem : MonoBehaviour
{
	public GameObject confirmDialogPrefab;
	
	public Sprite shopSprite;
	public Sprite disableSprite;
	public Sprite deleteSprite;
	
	/// <summary>
	/// Defaults to 0, so a slot whose Start runs before Setup is drawn as an empty, selectable
	/// slot.
	/// </summary>
	int assignedCatId;
	
	private void SetupView(int catId)
	{
		var button = this.transform.FindChild("button");
		UI2DSprite buttonSprite = button.GetComponent<UI2DSprite>();
		GameObject iconImage = this.transform.FindDeepChild("icon").gameObject;
		GameObject iconCat = this.transform.FindDeepChild("catSimple").gameObject;
		SimpleButton buttonComp = button.GetComponent<SimpleButton> ();
		SimpleButton iconButton = this.transform.FindDeepChild ("iconPlate").GetComponent<SimpleButton>();

		if(catId > 0)
		{
			iconImage.SetActive(false);
			iconCat.SetActive(true);
			
			var cat = iconCat.GetComponent<UI2DSprite>();
			cat.nextSprite = null;
			var catAnimation = iconCat.GetComponent<CatSimpleAnimation>();
			catAnimation.CatId = catId;
			// The animation pushes each new frame through this handler into the sprite's
			// nextSprite.
			catAnimation.OnChangeSprite += nextSprite => cat.nextSprite = nextSprite;
			iconCat.GetComponent<Animator>().enabled = true;
			if (catId == 3)
			{
				buttonSprite.nextSprite = this.disableSprite;
				buttonComp.EnableButton = false;
				iconButton.EnableButton = false;
			}
			else
			{
				buttonSprite.nextSprite = this.deleteSprite;
				// Both buttons share this prompt, and only agreeing to it triggers the delete
				// request.
				Action confirmDeleteDialog = () => {
					var dialog = CatIconDialog.Popup(
						this.confirmDialogPrefab, 
						catId, 
						"家猫の設定にゃ", 
						"家猫の設定を解除するにゃ？", 
						DialogPopup.Type.IIE_HAI);
					dialog.OnAgreeEvent += () => DeleteHouseCat(catId);
				};
				buttonComp.onClickEvent.AddListener(() => confirmDeleteDialog());
				iconButton.onClickEvent.AddListener(() => confirmDeleteDialog());
			}
		}
		else if (catId == 0)
		{
			iconImage.SetActive(true);
			iconCat.SetActive(false);
			
			var icon = iconImage.GetComponent<UI2DSprite>();
			icon.nextSprite = null;
			icon.color = Color.white;
			Util.getRewardSprite((loadSprite) => {
				icon.nextSprite = loadSprite;
			}, (int)RewardTypeConst.REWARD_TYPE_HOUSECAT, 0);
			
			buttonSprite.nextSprite = this.disableSprite;
			buttonComp.EnableButton = false;
			// Only the icon plate reacts here, because the main button was disabled above.
			iconButton.onClickEvent.AddListener(() => {
				LoadDataBase<HomeData>.Instance.HomeMode = HomeData.Mode.SelectHouseCat;
				LoadDataBase<HomeData>.Instance.homeInit();
			});
		}
		else
		{
			iconImage.SetActive(true);
			iconCat.SetActive(false);
			
			buttonSprite.nextSprite = this.shopSprite;

			Action moveShop = () => LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Exchange, null, "tab2");
			buttonComp.onClickEvent.AddListener(() => moveShop());
			iconButton.onClickEvent.AddListener(() => moveShop());
		}
	}
	
	protected void Start()
	{
		Debug.Log(gameObject.transform.parent.name + "#" + gameObject.name + " : Start().");
			
		this.SetupView(this.assignedCatId);
	}
	
	public static void Setup(GameObject gameObject, int catId)
	{
		var selectableItem = gameObject.GetComponent<HouseCatSelectableItem>();
		// Objects without this component are skipped without error.
		if (selectableItem != null)
		{
			selectableItem.assignedCatId = catId;
		}
	}
	
	// APIでキャラを削除
	private void DeleteHouseCat(int catId)
	{
		// The server's message is shown whatever the success flag is, and closing the dialog
		// reloads HouseCatData through Init.
		LoadDataBase<HouseCatData>.Instance.Delete (catId, (bool success, string message) => {
			var dialog = CatIconDialog.Popup(
				confirmDialogPrefab, 
				catId, 
				"家猫の設定にゃ", 
				message, 
				DialogPopup.Type.OK);
			dialog.OnAgreeEvent += () => {
				LoadDataBase<HouseCatData>.Instance.Init();
			};
		});
	}
}
