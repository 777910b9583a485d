/*
 * Confirmation dialog showing a message, a user name and a birthday month and day. Popup
 * instantiates the prefab and fills the message label. It then shows the button group for the
 * requested type and fills the profile labels. Button clicks only raise OnAgreeEvent or
 * OnDisagreeEvent, so callers subscribe to these after Popup returns.
 */
using System;
using UnityEngine;

public class ProfileConfirmDialog : MonoBehaviour {
	public event Action OnAgreeEvent;
	public event Action OnDisagreeEvent;

	private void SetupButton(DialogPopup.Type dialogType) {
		// NONE is treated as OK, so the single-button layout is the fallback.
		if(dialogType == DialogPopup.Type.NONE) {
			dialogType = DialogPopup.Type.OK;
		}

		var OKDialog = this.transform.FindDeepChild("button_type_OK").gameObject;
		var IIEHAIDialog = this.transform.FindDeepChild("button_type_IIE_HAI").gameObject;
		// For OK or IIE_HAI exactly one group stays active; a type that is neither hides both and
		// wires no buttons.
		OKDialog.SetActive(dialogType == DialogPopup.Type.OK);
		IIEHAIDialog.SetActive(dialogType == DialogPopup.Type.IIE_HAI);

		if(dialogType == DialogPopup.Type.OK) {
			var buttonYes = OKDialog.transform.FindChild("buttonYes").GetComponent<SimpleButton>();
			buttonYes.onClickEvent.AddListener(() => {
				// The null check skips the call when nobody has subscribed.
				if(OnAgreeEvent != null) {
					OnAgreeEvent();
				}
			});
		} else if(dialogType == DialogPopup.Type.IIE_HAI) {
			var buttonYes = IIEHAIDialog.transform.FindChild("buttonYes").GetComponent<SimpleButton>();
			buttonYes.onClickEvent.AddListener(() => {
				if(OnAgreeEvent != null) {
					OnAgreeEvent();
				}
			});

			var buttonNo = IIEHAIDialog.transform.FindChild("buttonNo").GetComponent<SimpleButton>();
			buttonNo.onClickEvent.AddListener(() => {
				if(OnDisagreeEvent != null) {
					OnDisagreeEvent();
				}
			});
		}
	}

	public static ProfileConfirmDialog Popup(GameObject dialogPrefab, string message, string name ,int month, int day, DialogPopup.Type dialogType) {
		var dialogObject = Instantiate(dialogPrefab) as GameObject;

		var dialog = dialogObject.GetComponent<ProfileConfirmDialog>();

		var messageLabel = dialog.transform.FindDeepChild("messageLabel").GetComponent<UILabel>();
		messageLabel.text = message;

		dialog.SetupButton(dialogType);
		dialog.SetupProfileData (name, month, day);
		return dialog;
	}

	private void SetupProfileData(string name , int month , int day) {
		var userName = this.transform.FindDeepChild ("userName").GetComponent<UILabel> ();
		userName.text = name;
		var monthNum = this.transform.FindDeepChild ("monthNum").GetComponent<UILabel> ();
		// Month and day are shown as plain numbers without padding, for example 2 and 9.
		monthNum.text = month.ToString ();
		var dayNum = this.transform.FindDeepChild ("dayNum").GetComponent<UILabel> ();
		dayNum.text = day.ToString ();

	}
}
