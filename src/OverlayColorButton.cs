/*
 * Records the widget's color the first time EnableButton is set, and multiplies it by
 * dislableColor while disabled.
 */
using UnityEngine;

// 押せない間はウィジェットの色にdislableColorを重ねて暗くするボタン
public class OverlayColorButton : SimpleButton {
	// 押せない時に重ねる色
	public Color dislableColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	private bool hasNormalColor;
	private Color normalColor;

	public override bool EnableButton {
		set {
			base.EnableButton = value;
			UIWidget widget = GetComponent<UIWidget>();
			if (!hasNormalColor) {
				hasNormalColor = true;
				normalColor = widget.color;
			}
			// For example, the default (0.5,0.5,0.5,1) turns a white widget mid grey and keeps its
			// alpha.
			widget.color = value ? normalColor : normalColor * dislableColor;
		}
	}
}
