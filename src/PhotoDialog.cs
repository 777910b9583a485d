/*
 * Shows a photo dialog whose buttons depend on Type: OK, no/yes, OK with share, or none for
 * PREVIEW. Popup fills the labels, then SetupPhoto fits the photo. SetupButtonType then wires the
 * buttons to OnAgreeEvent, OnDisagreeEvent or OnShareEvent. In a dialog of any other type, tapping
 * the photo opens a second PhotoDialog of type PREVIEW from previewDialogPrefab that shows the
 * same sprite.
 */
using UnityEngine;
using System;

public class PhotoDialog : MonoBehaviour
{
    public enum Type
    {
        OK				= 0,
        IIE_HAI			= 1,
        OK_WITH_SHARE	= 2,
        PREVIEW			= 3,
    }

    public GameObject previewDialogPrefab;

    // 即座にYesを押した時に行う処理をここにかく
    public event Action OnAgreeEvent;
    public event Action OnDisagreeEvent;
	public event Action OnShareEvent;

    void SetupButtonType(Type dialogType)
    {
        GameObject ok_button = transform.FindDeepChild("button_type_OK").gameObject;
        GameObject iie_hai_button = transform.FindDeepChild("button_type_IIE_HAI").gameObject;
		GameObject ok_share_button = transform.FindDeepChild("button_type_OK_WITH_SHARE").gameObject;

        // 必要に応じて非表示にする
        ok_button.SetActive(dialogType == Type.OK);
        // PREVIEW matches none of these, so a preview hides all three button groups.
        iie_hai_button.SetActive(dialogType == Type.IIE_HAI);
        ok_share_button.SetActive(dialogType == Type.OK_WITH_SHARE);

        // 購入確定ボタンにイベントを差し替える
        if (dialogType == Type.OK) {
            ok_button.transform.FindChild("buttonYes").GetComponent<SimpleButton>().onClickEvent.AddListener(() => {
                if (OnAgreeEvent != null) {
                    OnAgreeEvent();
                }
            });
        }
        else if (dialogType == Type.IIE_HAI) {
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
		else if (dialogType == Type.OK_WITH_SHARE) {
			ok_share_button.transform.FindChild("buttonYes").GetComponent<SimpleButton>().onClickEvent.AddListener(() => {
				if (OnAgreeEvent != null) {
					OnAgreeEvent();
				}
			});
			// In the share group, the buttonNo child raises OnShareEvent, not OnDisagreeEvent.
			ok_share_button.transform.FindChild("buttonNo").GetComponent<SimpleButton>().onClickEvent.AddListener(() => {
				if (OnShareEvent != null) {
					OnShareEvent();
				}
			});
		}

        // 写真のプレビュー
        if (dialogType != Type.PREVIEW) {
            // Excluding PREVIEW stops a preview from opening further previews of itself.
            SimpleButton buttonPhoto = transform.FindDeepChild("photoBackboard").GetComponent<SimpleButton>();
            buttonPhoto.onClickEvent.AddListener(() => {
                // The sprite is read at click time, so the preview shows whatever photo the widget
                // holds then; nothing subscribes to the preview's events here.
                UI2DSprite photoSprite = transform.FindDeepChild("photoSprite").GetComponent<UI2DSprite>();

                Popup(previewDialogPrefab, photoSprite.sprite2D, "撮った写真にゃ", string.Empty, Type.PREVIEW);
            });
        }
    }

    public void SetupPhoto(Sprite photoSprite)
    {
        UI2DSprite photo = transform.FindDeepChild("photoSprite").GetComponent<UI2DSprite>();

        // A null sprite leaves the widget with the prefab's image and size.
        if (photoSprite == null) {
            return;
        }

        photo.nextSprite = photoSprite;
        // Portrait textures keep the widget height and set the width, while others keep the width
        // and set the height. For example, 600x800 with height 400 gives rate 0.75 and width 300,
        // and 800x400 with width 400 gives rate 2 and height 200. A square texture ends with
        // height equal to width.
        if (photoSprite.texture.width < photoSprite.texture.height) {
            float rate = (float)photoSprite.texture.width / photoSprite.texture.height;
            photo.width = Mathf.FloorToInt(photo.height * rate);
        }
        else {
            float rate = (float)photoSprite.texture.width / photoSprite.texture.height;
            photo.height = Mathf.FloorToInt(photo.width / rate);
        }
    }

    public static PhotoDialog Popup(GameObject dialogPrefab, Sprite photoSprite, string title, string message, Type dialogType)
    {
        GameObject dialogObj = Instantiate(dialogPrefab) as GameObject;

        PhotoDialog dialog = dialogObj.GetComponent<PhotoDialog>();

        // 表示内容の設定
        dialog.transform.FindDeepChild("titleLabel").GetComponent<UILabel>().text = title;
        dialog.transform.FindDeepChild("messageLabel").GetComponent<UILabel>().text = message;

        dialog.SetupPhoto(photoSprite);

        dialog.SetupButtonType(dialogType);

        return dialog;
    }
}
