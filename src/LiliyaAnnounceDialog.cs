/*
 * Shows an announcement dialog with a Liliya image chosen by pose and either an OK button or a
 * no/yes pair, which raise OnAgreeEvent or OnDisagreeEvent. Popup fills the labels and calls
 * SetupView. Subscribers attach afterwards, which works because the handlers read the events only
 * when clicked. If the home-cat tutorial is at its final step, Popup also records flags and starts
 * the finishing tutorial steps.
 */
using UnityEngine;
using System;

public class LiliyaAnnounceDialog : MonoBehaviour
{
    public enum LiliyaPose
    {
        Sad,
        Goro,
        Happy
    }

    /// <summary>
    /// Indexed by the LiliyaPose value, so it needs at least three sprites in Sad, Goro, Happy
    /// order.
    /// </summary>
    public Sprite[] liliyaSprites;

    public GameObject tutorialPrefab;

    // ボタン押した時にやる処理をここにかく
    public event Action OnAgreeEvent;
    public event Action OnDisagreeEvent;

    void SetupView(DialogPopup.Type dialogType, LiliyaPose pose)
    {
        // NONE falls back to OK; any type other than NONE, OK or IIE_HAI leaves both button groups
        // hidden and unwired.
        if (dialogType == DialogPopup.Type.NONE) {
            dialogType = DialogPopup.Type.OK;
        }

        // 表示するボタンタイプによらず、必須の情報はここでセットアップ
        // リリヤの画像を差し替え、ボタンを表示する
        transform.FindDeepChild("liliya").GetComponent<UI2DSprite>().nextSprite = liliyaSprites[(int)pose];

        GameObject ok_button = transform.FindDeepChild("button_type_OK").gameObject;
        GameObject iie_hai_button = transform.FindDeepChild("button_type_IIE_HAI").gameObject;

        // 必要に応じて非表示にする
        ok_button.SetActive(dialogType == DialogPopup.Type.OK);
        iie_hai_button.SetActive(dialogType == DialogPopup.Type.IIE_HAI);

        // 購入確定ボタンにイベントを差し替える
        if (dialogType == DialogPopup.Type.OK) {
            SimpleButton okYesButton = ok_button.transform.FindChild("buttonYes").GetComponent<SimpleButton>();
            // 初代リリヤは'へー'だから違うボタン音
            okYesButton.clickSe = (pose == LiliyaPose.Goro) ? SEConst.HE : SEConst.BUTTON_01;
            okYesButton.onClickEvent.AddListener(() => {
                if (OnAgreeEvent != null) {
                    OnAgreeEvent();
                }
            });
        }
        else if (dialogType == DialogPopup.Type.IIE_HAI) {
            // The no/yes buttons keep whatever clickSe the prefab gives them; only the OK button's
            // sound is chosen here.
            iie_hai_button.transform.FindChild("buttonYes").GetComponent<SimpleButton>().onClickEvent.AddListener(() => {
                if (OnAgreeEvent != null) {
                    OnAgreeEvent();
                }
            });

            iie_hai_button.transform.FindChild("buttonNo").GetComponent<SimpleButton>().onClickEvent.AddListener(() => {
                if (OnDisagreeEvent != null) {
                    OnDisagreeEvent();
                }
            });
        }
    }

    public static LiliyaAnnounceDialog Popup(GameObject dialogPrefab, string title, string message, DialogPopup.Type dialogType, LiliyaPose pose)
    {
        GameObject dialogObj = Instantiate(dialogPrefab) as GameObject;

        LiliyaAnnounceDialog dialog = dialogObj.GetComponent<LiliyaAnnounceDialog>();

        // 表示内容の設定
        dialog.transform.FindDeepChild("titleLabel").GetComponent<UILabel>().text = title;
        dialog.transform.FindDeepChild("messageLabel").GetComponent<UILabel>().text = message;

        dialog.SetupView(dialogType, pose);

        // チュートリアル終了確認ポップアップチュートリアル中に表示されるケースを考慮
		if ( Tutorial.getState(TutorialState.HOMECAT_SELECT_BUTTON) && Tutorial.getEnable(TutorialState.HOMECAT_FINISH) ) {
			// The three home-cat flags are saved before HOMECAT_FINISH is shown, while
			// TUTORIAL_FINISH is set only in the callback after its own step completes.
			PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.HOMECAT_START), 1 );
			PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.HOMECAT_SELECT_BUTTON), 1 );
			PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.HOMECAT_FINISH), 1 );
			PlayerPrefs.Save();
			Tutorial.Instantiate( dialog.tutorialPrefab, TutorialState.HOMECAT_FINISH, ()=>{
				if ( Tutorial.getEnable(TutorialState.TUTORIAL_FINISH) ) {
					Tutorial.Instantiate( dialog.tutorialPrefab, TutorialState.TUTORIAL_FINISH, ()=>{
						PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.TUTORIAL_FINISH), 1 );
						PlayerPrefs.Save();
					}, TutorialCtrlState.TUTORIAL_SHOT, null, true );
				}
			}, TutorialCtrlState.TUTORIAL_SHOT, null, true );
		}

        return dialog;
    }
}
