using System.Collections.Generic;
using UnityEngine;

// 確認ポップアップ. タイトルとメッセージ, OKボタンか「いいえ」「はい」ボタンを出す
// ボタンを押すと閉じてからそのボタンのコールバックを呼ぶ
public class DialogPopup : MonoBehaviour {
	public enum Type {
		NONE,
		OK,
		IIE_HAI,
		/// <summary>
		/// Same value as IIE_HAI, so both take the two-button path.
		/// </summary>
		YES_IIE = IIE_HAI,	// 「はい」「いいえ」の並びの別名
	}

	// 開いているポップアップ
	private static List<DialogPopup> openList = new List<DialogPopup>();

	// ポップアップがひとつも開いていない
	public static bool isClose {
		get {
			// Unity objects destroyed without close, such as on a scene change, compare equal to
			// null and are dropped here.
			openList.RemoveAll(d => d == null);
			return openList.Count == 0;
		}
	}

	private VoidCallback yesCallback;
	private VoidCallback noCallback;
	private bool closed;

	public static DialogPopup popup(GameObject prefab, string message, string title = null, VoidCallback yesCallback = null, VoidCallback noCallback = null, Type type = Type.OK) {
		GameObject dialogObject = Instantiate(prefab) as GameObject;
		if (SceneBase.NGUIPanel != null) {
			// worldPositionStays false keeps the prefab's local layout under the panel.
			dialogObject.transform.SetParent(SceneBase.NGUIPanel.transform, false);
		}
		DialogPopup dialog = dialogObject.GetComponent<DialogPopup>();
		dialog.yesCallback = yesCallback;
		dialog.noCallback = noCallback;

		dialog.transform.FindDeepChild("titleLabel").GetComponent<UILabel>().text = title ?? string.Empty;
		dialog.transform.FindDeepChild("messageLabel").GetComponent<UILabel>().text = message;

		// OKだけか,「いいえ」「はい」か
		bool ok = (type == Type.OK || type == Type.NONE);
		// Button_ok and Button_yes both call yesCallback.
		dialog.setupButton("Button_ok", ok, true);
		dialog.setupButton("Button_yes", !ok, true);
		dialog.setupButton("Button_no", !ok, false);

		openList.Add(dialog);
		return dialog;
	}

	private void setupButton(string name, bool active, bool yes) {
		GameObject button = transform.FindDeepChild(name).gameObject;
		button.SetActive(active);
		if (active) {
			button.GetComponent<SimpleButton>().onClickEvent.AddListener(() => close(yes ? yesCallback : noCallback));
		}
	}

	private void close(VoidCallback callback) {
		if (closed) {
			return;
		}
		closed = true;
		// Removed now, because Destroy takes effect at frame end and an isClose check made from
		// the callback would still count this dialog.
		openList.Remove(this);
		Destroy(gameObject);
		if (callback != null) {
			callback();
		}
	}
}
