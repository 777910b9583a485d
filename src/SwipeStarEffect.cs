/*
 * Reparents itself to the NGUI panel and hides at scale zero until setPos places it. It then
 * shrinks linearly from its prefab scale to zero over half a second; for example, 0.25 s later it
 * is at half size.
 */
using UnityEngine;

// スワイプした所に出る星. setPosで置かれると縮みながら消える
public class SwipeStarEffect : MonoBehaviour {
	private const float LIFE_TIME = 0.5f;

	private Vector3 baseScale;
	private float leftTime;

	void Awake() {
		baseScale = transform.localScale;
		transform.parent = SceneBase.NGUIPanel.transform;
		transform.localScale = Vector3.zero;
	}

	// 表示する座標(ワールド)を設定して出し直す
	public void setPos(Vector3 pos) {
		transform.position = pos;
		leftTime = LIFE_TIME;
		transform.localScale = baseScale;
	}

	void Update() {
		if (leftTime > 0f) {
			leftTime = Mathf.Max(0f, leftTime - Time.deltaTime);
			transform.localScale = baseScale * (leftTime / LIFE_TIME);
		}
	}
}
