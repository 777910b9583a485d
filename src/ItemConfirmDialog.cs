/*
 * Popup instantiates a confirm dialog, fills its title, message, reward icon and optional count,
 * and relays the Yes and No buttons to OnYesClickEvent and OnNoClickEvent. Callers subscribe after
 * Popup returns, which works because the click handlers read the events only at click time. Popup
 * may also start one of two purchase-confirm tutorial steps.
 */
using UnityEngine;
using System;

public class ItemConfirmDialog : MonoBehaviour
{
    UI2DSprite iconSprite;

    public GameObject tutorialPrefab;

    // 即座にYesを押した時に行う処理をここにかく
    public event Action OnYesClickEvent;
    public event Action OnNoClickEvent;

    public static ItemConfirmDialog Popup(GameObject dialogPrefab, int itemType, int itemId, string title, string message, string numString = "")
    {
        GameObject dialogObj = Instantiate(dialogPrefab) as GameObject;

        ItemConfirmDialog dialog = dialogObj.GetComponent<ItemConfirmDialog>();

        dialog.iconSprite = dialog.transform.FindDeepChild("icon").GetComponent<UI2DSprite>();

        // 表示内容の設定
        dialog.transform.FindDeepChild("titleLabel").GetComponent<UILabel>().text = title;
        // Unlike the other lookups, which use FindDeepChild, FindChild needs messageLabel to be a
        // direct child of the dialog root.
        dialog.transform.FindChild("messageLabel").GetComponent<UILabel>().text = message;

        // The icon is assigned in the loader's callback, so it may appear after Popup has
        // returned.
        Util.getRewardSprite((loadSprite) => {
            dialog.iconSprite.nextSprite = loadSprite;
        }, itemType, itemId);

        // A null or empty numString, which is the default, hides countBG and leaves countLabel
        // unchanged; a value such as "x3" shows it with that text.
        bool isVisibleCountBG = !String.IsNullOrEmpty(numString);
        dialog.transform.FindDeepChild("countBG").gameObject.SetActive(isVisibleCountBG);
        if (isVisibleCountBG) {
            dialog.transform.FindDeepChild("countLabel").GetComponent<UILabel>().text = numString;
        }

        SimpleButton buttonYes = dialog.transform.FindDeepChild("buttonYes").GetComponent<SimpleButton>();
        buttonYes.onClickEvent.AddListener(() => {
            // With no subscriber, a click does nothing.
            if (dialog.OnYesClickEvent != null) {
                dialog.OnYesClickEvent();
            }
        });
        SimpleButton buttonNo = dialog.transform.FindDeepChild("buttonNo").GetComponent<SimpleButton>();
        buttonNo.onClickEvent.AddListener(() => {
            if (dialog.OnNoClickEvent != null) {
                dialog.OnNoClickEvent();
            }
        });

		// The accessory step takes priority, and the dress step is considered only when
		// DRESSUP_START is no longer enabled.
		if ( Tutorial.getEnable(TutorialState.BUY_COMFIRM_ACCESSORY) ) {
			Tutorial.Instantiate( dialog.tutorialPrefab, TutorialState.BUY_COMFIRM_ACCESSORY, ()=>{
				PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.MENU_TO_BUY_ACCESSORY), 1 );
				PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.SELECT_BUY_ACCESSORY), 1 );
				PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.BUY_COMFIRM_ACCESSORY), 1 );
				PlayerPrefs.Save();
			}, TutorialCtrlState.TUTORIAL_SHOT, null, true );
		}
		else if ( !Tutorial.getEnable(TutorialState.DRESSUP_START) && Tutorial.getEnable(TutorialState.BUY_COMFIRM_DRESS) ) {
			Tutorial.Instantiate( dialog.tutorialPrefab, TutorialState.BUY_COMFIRM_DRESS, ()=>{
				PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.MENU_TO_BUY_DRESS), 1 );
				PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.SELECT_BUY_DRESS), 1 );
				PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.BUY_COMFIRM_DRESS), 1 );
				PlayerPrefs.Save();
			}, TutorialCtrlState.TUTORIAL_SHOT, null, true );
		}

        return dialog;
    }

}
