/*
 * Base gauge. setMaxValue and setValue store their number and redraw. The ratio, clamped to 0..1,
 * becomes the x scale of the child "bar", and subclasses may draw it another way.
 */
using UnityEngine;

// スプライトのゲージ. 子の"bar"を値/最大値の分だけ横に伸ばす
public class Gauge : MonoBehaviour {
	private int maxValue = 1;
	private int value;

	public void setMaxValue(int max) {
		maxValue = max;
		updateBar();
	}

	public void setValue(int val) {
		value = val;
		updateBar();
	}

	public void setVisible(bool visible) {
		gameObject.SetActive(visible);
	}

	// 値/最大値(0～1)
	protected float rate {
		// A max of 0 or less shows empty instead of dividing by zero. For example, 3 of 4 gives
		// 0.75, and 5 of 4 clamps to 1.
		get { return maxValue > 0 ? Mathf.Clamp01((float)value / maxValue) : 0f; }
	}

	protected virtual void updateBar() {
		Transform bar = transform.FindChild("bar");
		Vector3 scale = bar.localScale;
		scale.x = rate;
		bar.localScale = scale;
	}
}
