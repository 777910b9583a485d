/*
 * Moves this swipe effect under the object named Panel, then restores the local position it had
 * before the move.
 */
using UnityEngine;

//スワイプ指のエフェクトを操作する
public class FingerSwipe : MonoBehaviour {
	
	void Awake () {
		Vector3 localPos=this.transform.localPosition;
		this.transform.parent = GameObject.Find("Panel").transform;
		this.transform.localPosition=localPos;
	}
	void Update () {
	}
}
