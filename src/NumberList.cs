/*
 * Number picker. Setting Value writes it to the label. The prev/next buttons step through
 * Selectors, wrapping at both ends, and raise OnUpdateSelectValue with the new value.
 */
using System;
using UnityEngine;

// 数字の選択. 子の"buttonPrev"/"buttonNext"でSelectorsの中を前後に送り(端で一周), "numberLabel"に表示する
public class NumberList : MonoBehaviour {
	// ボタンで値が変わった時
	public event Action<int> OnUpdateSelectValue;

	private int[] selectors = new int[0];
	private int value;

	// 選べる値
	public int[] Selectors {
		get { return selectors; }
		set { selectors = value; }
	}

	public int Value {
		get { return value; }
		set {
			this.value = value;
			transform.FindDeepChild("numberLabel").GetComponent<UILabel>().text = value.ToString();
		}
	}

	void Start() {
		transform.FindDeepChild("buttonPrev").GetComponent<SimpleButton>().onClickEvent.AddListener(() => step(-1));
		transform.FindDeepChild("buttonNext").GetComponent<SimpleButton>().onClickEvent.AddListener(() => step(1));
	}

	private void step(int dir) {
		// With no selectors the buttons do nothing.
		if (selectors.Length == 0) {
			return;
		}
		int index = Array.IndexOf(selectors, value);
		if (index < 0) {
			// A value not in the list starts at the first entry going forward and at the last
			// entry going back.
			index = (dir > 0) ? -1 : 0;
		}
		// Adding Length keeps the sum non-negative. For example, with {1,2,3}, forward from 3
		// gives 1 and back from 1 gives 3.
		Value = selectors[(index + dir + selectors.Length) % selectors.Length];
		if (OnUpdateSelectValue != null) {
			OnUpdateSelectValue(Value);
		}
	}
}
