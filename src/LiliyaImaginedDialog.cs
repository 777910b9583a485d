/*
 * Shows a dialog with a reward item image and either an OK button or a no/yes pair, whose clicks
 * raise OnAgreeEvent or OnDisagreeEvent. Popup fills the labels, starts the image load and then
 * sets up the buttons. It has no portrait or tutorial handling.
 */
using UnityEngine;
using System;

public class LiliyaImaginedDialog : MonoBehaviour
{
    // ボタン押した時にやる処理をここにかく
    public event Action OnAgreeEvent;
    public event Action OnDisagreeEvent;

    void SetupButtonType(DialogPopup.Type dialogType)
    {
        // NONE falls back to OK; other types besides OK and IIE_HAI leave both button groups
        // hidden.
        if (dialogType == DialogPopup.Type.NONE) {
            dialogType = DialogPopup.Type.OK;
        }

        GameObject ok_button = transform.FindDeepChild("button_type_OK").gameObject;
        GameObject iie_hai_button = transform.FindDeepChild("button_type_IIE_HAI").gameObject;

        // 必要に応じて非表示にする
        ok_button.SetActive(dialogType == DialogPopup.Type.OK);
        iie_hai_button.SetActive(dialogType == DialogPopup.Type.IIE_HAI);

        // 購入確定ボタンにイベントを差し替える
        if (dialogType == DialogPopup.Type.OK) {
            // The event is read only at click time, so handlers added after Popup returns are
            // still called.
            ok_button.transform.FindChild("buttonYes").GetComponent<SimpleButton>().onClickEvent.AddListener(() => {
                if (OnAgreeEvent != null) {
                    OnAgreeEvent();
                }
            });
        }
        else if (dialogType == DialogPopup.Type.IIE_HAI) {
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

    public static LiliyaImaginedDialog Popup(GameObject dialogPrefab, int itemType, int itemId, string title, string message, DialogPopup.Type dialogType)
    {
        GameObject dialogObj = Instantiate(dialogPrefab) as GameObject;

        LiliyaImaginedDialog dialog = dialogObj.GetComponent<LiliyaImaginedDialog>();

        // 表示内容の設定
        dialog.transform.FindDeepChild("titleLabel").GetComponent<UILabel>().text = title;
        dialog.transform.FindDeepChild("messageLabel").GetComponent<UILabel>().text = message;

        UI2DSprite iconSprite = dialog.transform.FindDeepChild("imagined_item").GetComponent<UI2DSprite>();

        // The image is assigned in the loader's callback, so it can appear after the dialog is
        // already on screen.
        Util.getRewardSprite((loadSprite) => {
            iconSprite.nextSprite = loadSprite;
        }, itemType, itemId);

        dialog.SetupButtonType(dialogType);

        return dialog;
    }
}
