/*
 * Each frame, sizes the box collider to the widget's width and height and keeps its depth. It also
 * turns the collider off while the item's position is outside the scroll panel's visible area.
 */
using UnityEngine;

// スクロールアイテムのコライダーをウィジェットの大きさに合わせ, パネルの表示範囲外では当たらないようにする
public class ScrollItemColliderFitter : MonoBehaviour {
	private BoxCollider boxCollider;
	private UIWidget widget;
	private UIDragScrollView dragScrollView;

	void Start() {
		boxCollider = GetComponent<BoxCollider>();
		widget = GetComponent<UIWidget>();
		dragScrollView = GetComponent<UIDragScrollView>();
	}

	void Update() {
		if (boxCollider == null) {
			return;
		}
		// Without a widget, the size stays as set in the editor.
		if (widget != null) {
			boxCollider.size = new Vector3(widget.width, widget.height, boxCollider.size.z);
		}
		if (dragScrollView.scrollView != null) {
			boxCollider.enabled = dragScrollView.scrollView.panel.IsVisible(transform.position);
		}
	}
}
