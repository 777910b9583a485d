/*
 * Drives a button that flips between two states on each click. Each state shows openSprite or
 * closeSprite, and the menu instance from menuButtonPrefab is created or destroyed to match. State
 * starts as Open because that is the enum's zero value. A click in Open moves to Close, which
 * creates the menu; a click in Close moves back to Open, which destroys it. Update keeps the two
 * in step when the menu is destroyed elsewhere.
 */
using UnityEngine;

/// <summary>
/// ボタントグルメニュー
/// </summary>
public class ButtonToggleMenu : SimpleButton {
	public GameObject menuButtonPrefab;

	private GameObject openMenuObject;

	public Sprite openSprite;
	public Sprite closeSprite;

	//================ Property ================

	public ViewToggleState State {
		get;
		private set;
	}

	public enum ViewToggleState {
		Open = 0,
		Close,
	}

	//================ Base Method ================

	protected override void Start () {
		base.Start ();
		this.onClickEvent.AddListener (() => {
			switch(State) {
			case ViewToggleState.Open:
				this.SwitchToggle(ViewToggleState.Close);
				break;
			case ViewToggleState.Close:
				this.SwitchToggle(ViewToggleState.Open);
				break;
			}
		});
	}

	protected override void Update () {
		base.Update ();
		// Unity's overloaded null check is true once the menu object is destroyed, so a menu
		// removed from outside returns the button to Open and plays the cancel sound.
		if(openMenuObject == null && this.State == ViewToggleState.Close) {
			this.SwitchToggle(ViewToggleState.Open);
		}
	}

	//================ Public Method ================
	public void SwitchToggle(ViewToggleState state) {
		this.State = state;

		var sprite = base.transform.GetComponent<UI2DSprite>();

		switch(State) {
		case ViewToggleState.Open:
			sprite.nextSprite = openSprite;

			//Close SE
			UtilSound.playVolumeSE (SEConst.SE_BUTTON_CANCEL);

			//オブジェクトがあったら削除
			if(openMenuObject != null) {
				openMenuObject.transform.parent = null;
				GameObject.Destroy(openMenuObject);
				openMenuObject = null;
			}
			break;
		case ViewToggleState.Close:
			sprite.nextSprite = closeSprite;
			//Close SE
			UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);
			//オブジェクト生成
			if(openMenuObject == null) {
				openMenuObject = UnityEngine.Object.Instantiate(menuButtonPrefab) as GameObject;
				// The menu becomes a sibling of this button; false keeps the prefab's local
				// transform instead of its world position.
				openMenuObject.transform.SetParent(base.gameObject.transform.parent ,false);
			}
			break;
		}
	}
}
