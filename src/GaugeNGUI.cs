/*
 * Draws the same ratio as a sprite fill amount instead of a scale.
 */
using UnityEngine;

// NGUIのゲージ. 子の"bar"のスプライトを値/最大値の分だけ塗る
public class GaugeNGUI : Gauge {
	protected override void updateBar() {
		transform.FindChild("bar").GetComponent<UI2DSprite>().fillAmount = rate;
	}
}
