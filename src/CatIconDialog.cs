using System;
using UnityEngine;

// 猫のアイコンつきのダイアログ. ボタンを押すと閉じてからイベントを呼ぶ
public class CatIconDialog : MonoBehaviour {
	public event Action OnAgreeEvent;
	public event Action OnDisagreeEvent;

	private bool closed;

	public static CatIconDialog Popup(GameObject dialogPrefab, int catId, string title, string message, DialogPopup.Type dialogType) {
		GameObject dialogObj = Instantiate(dialogPrefab) as GameObject;
		CatIconDialog dialog = dialogObj.GetComponent<CatIconDialog>();

		dialog.transform.FindDeepChild("titleLabel").GetComponent<UILabel>().text = title;
		dialog.transform.FindDeepChild("messageLabel").GetComponent<UILabel>().text = message;

		UI2DSprite iconSprite = dialog.transform.FindDeepChild("icon").GetComponent<UI2DSprite>();
		Util.getRewardSprite((loadSprite) => {
			iconSprite.nextSprite = loadSprite;
		}, (int)RewardTypeConst.REWARD_TYPE_CAT, catId);

		dialog.SetupButtonType(dialogType);
		return dialog;
	}

	void SetupButtonType(DialogPopup.Type dialogType) {
		// NONE is treated like OK and shows a single button.
		bool ok = (dialogType == DialogPopup.Type.OK || dialogType == DialogPopup.Type.NONE);
		GameObject ok_button = transform.FindDeepChild("button_type_OK").gameObject;
		GameObject iie_hai_button = transform.FindDeepChild("button_type_IIE_HAI").gameObject;
		ok_button.SetActive(ok);
		iie_hai_button.SetActive(!ok);

		GameObject buttons = ok ? ok_button : iie_hai_button;
		// In the OK layout, buttonYes is the only button and raises OnAgreeEvent.
		buttons.transform.FindChild("buttonYes").GetComponent<SimpleButton>().onClickEvent.AddListener(() => close(OnAgreeEvent));
		if (!ok) {
			buttons.transform.FindChild("buttonNo").GetComponent<SimpleButton>().onClickEvent.AddListener(() => close(OnDisagreeEvent));
		}
	}

	private void close(Action callback) {
		// Guards against a second press before Destroy takes effect at frame end, so an event
		// fires at most once.
		if (closed) {
			return;
		}
		closed = true;
		// Marked closed and destroyed before the callback, so a callback that opens another dialog
		// cannot close this one again.
		Destroy(gameObject);
		if (callback != null) {
			callback();
		}
	}
}
