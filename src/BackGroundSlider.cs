/*
 * Slides the room sideways while a swipe over its own collider lasts, clamping X to the slide
 * range and passing each new position to OnSwipeMove.
 */
using UnityEngine;
using System;

/// <summary>
/// ホームの部屋(背景とその上のねこ・置き場)を横スワイプでスライドさせる
/// </summary>
public class BackGroundSlider : MonoBehaviour {
	//スライドできる範囲(X)
	public float minSlideAreaX;
	public float maxSlideAreaX;

	//スライドした位置を通知
	public event Action<Vector3> OnSwipeMove;

	public Vector3 position {
		get { return transform.position; }
	}

	Collider hitCollider;
	bool dragging;
	float lastX;

	void Start() {
		hitCollider = GetComponent<Collider>();
	}

	void Update() {
		//背景そのものをなぞっている間だけ動かす(ねこをなでている時は動かない)
		if (!Util.swipeTest(Camera.main, hitCollider)) {
			dragging = false;
			return;
		}
		Vector2 screenPos = Input.mousePosition;
		if (Input.touchCount > 0) {
			screenPos = Input.GetTouch(0).position;
		}
		float x = Camera.main.ScreenToWorldPoint(screenPos).x;
		// A drag's first frame only records lastX. After that the room moves by the world-space
		// change, so lastX 2.0 to x 2.5 shifts it +0.5 before the clamp.
		if (dragging) {
			Vector3 pos = transform.position;
			pos.x = Mathf.Clamp(pos.x + x - lastX, minSlideAreaX, maxSlideAreaX);
			transform.position = pos;
			if (OnSwipeMove != null) {
				OnSwipeMove(pos);
			}
		}
		dragging = true;
		lastX = x;
	}
}
