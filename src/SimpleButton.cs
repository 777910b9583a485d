/*
 * Button that ignores presses while EnableButton is false. Otherwise it plays clickSe unless that
 * is SE_NONE, then invokes onClickEvent.
 */
using UnityEngine;
using UnityEngine.Events;

// 押すとSEを鳴らしてonClickEventを呼ぶボタン
public class SimpleButton : ButtonBase {
	public UnityEvent onClickEvent = new UnityEvent();
	// 押した時のSE
	public SEConst clickSe = SEConst.BUTTON_01;

	private bool enableButton = true;
	// falseの間は押せない
	public virtual bool EnableButton {
		get { return enableButton; }
		set { enableButton = value; }
	}

	protected override void exec() {
		if (!EnableButton) {
			return;
		}
		if (clickSe != SEConst.SE_NONE) {
			UtilSound.playVolumeSE(clickSe);
		}
		onClickEvent.Invoke();
	}
}
