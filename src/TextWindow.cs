/*
 * Spawns a text window from a prefab and stores its line. Start attaches the window to the NGUI
 * panel and fills its Label. windowClose runs once, raising OnClose before destroying the window.
 */
using UnityEngine;

// ボイスのセリフを出すテキストウィンドウ. 閉じる時にOnCloseを呼ぶ
public class TextWindow : MonoBehaviour {
	public event VoidCallback OnClose;

	private string serif = string.Empty;
	private bool closed;

	// time: セリフを話す秒数(閉じるのは呼び出し側がボイスの終わりに行う)
	public static GameObject Instantiate(GameObject prefab, Vector3 pos, string serif, int time) {
		GameObject windowObject = UnityEngine.Object.Instantiate(prefab, pos, Quaternion.identity) as GameObject;
		// Null becomes an empty line, and literal backslash-n becomes a real line break.
		windowObject.GetComponent<TextWindow>().serif = (serif ?? string.Empty).Replace("\\n", "\n");
		return windowObject;
	}

	void Start() {
		Vector3 localPos = transform.localPosition;
		transform.parent = SceneBase.NGUIPanel.transform;
		transform.localPosition = localPos;
		transform.FindDeepChild("Label").GetComponent<UILabel>().text = serif;
	}

	// ウィンドウを閉じる
	public void windowClose() {
		// Stops a second close from raising OnClose again.
		if (closed) {
			return;
		}
		closed = true;
		if (OnClose != null) {
			OnClose();
		}
		Destroy(gameObject);
	}
}
