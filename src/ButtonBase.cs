/*
 * Base for buttons whose action is exec(), reached through OnClick either from NGUI's messages or
 * from Update's own tests against the button's collider, made with the NGUI camera or the main
 * camera.
 */
using System;
using UnityEngine;

// ボタンの基底. タップでexec()を呼ぶ(派生クラスが中身を書く)
// タップはNGUIからOnPress/OnClickで届く. 実機のタッチ(Input)も自分のコライダーで判定する
public class ButtonBase : MonoBehaviour {
	// 実行中フラグ. trueの間は押しても何もしない
	protected bool _execFlg;
	// NGUIカメラではなくメインカメラに映るボタン(ワールド上のスプライト)
	public bool useUnityAssignedMainCamera;
	// 押された時/離された時
	public Action<GameObject> changeOnCallback;
	public Action<GameObject> changeOffCallback;

	private bool pressed;

	protected virtual void Awake() {
	}

	protected virtual void Start() {
	}

	protected virtual void Update() {
		Camera cam = useUnityAssignedMainCamera ? Camera.main : SceneBase.NGUICamera;
		Collider col = GetComponent<Collider>();
		if (cam == null || col == null) {
			return;
		}
		// Press tracking runs only when a callback is set. pressed makes each callback fire once
		// per change: tapTest's 1 means down and its 2 means up.
		if (changeOnCallback != null || changeOffCallback != null) {
			int tap = Util.tapTest(cam, col);
			if (tap == 1 && !pressed) {
				OnPress(true);
			} else if (tap == 2 && pressed) {
				OnPress(false);
			}
		}
		if (Util.shotTest(cam, col)) {
			OnClick();
		}
	}

	// ボタンの処理
	protected virtual void exec() {
	}

	protected void OnPress(bool isDown) {
		pressed = isDown;
		Action<GameObject> callback = isDown ? changeOnCallback : changeOffCallback;
		if (callback != null) {
			callback(gameObject);
		}
	}

	protected void OnClick() {
		// A disabled component or a set _execFlg ignores the click.
		if (enabled && !_execFlg) {
			exec();
		}
	}
}
