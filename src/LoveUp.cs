using UnityEngine;

// なつき度アップの数字. 画面上の位置に「+N」を出し, 浮き上がって消える
public class LoveUp : MonoBehaviour {
	private const float LIFE_TIME = 1.0f;
	private const float RISE_SPEED = 60f;

	private Vector3 screenPos;
	private string upVal;

	public static GameObject Instantiate(GameObject prefab, Vector3 screenPos, string upVal) {
		GameObject loveUpObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
		LoveUp loveUp = loveUpObject.GetComponent<LoveUp>();
		loveUp.screenPos = screenPos;
		loveUp.upVal = upVal;
		return loveUpObject;
	}

	void Start() {
		// Converted through the NGUI camera; z is dropped on the next lines.
		Vector3 pos = SceneBase.NGUICamera.ScreenToWorldPoint(screenPos);
		// Parented first, so the world position set next is kept under the panel.
		transform.parent = SceneBase.NGUIPanel.transform;
		transform.position = new Vector3(pos.x, pos.y);
		transform.FindDeepChild("Label").GetComponent<UILabel>().text = "+" + upVal;
		// Removed after 1 s, having risen about 60 local units at 60 per second.
		Destroy(gameObject, LIFE_TIME);
	}

	void Update() {
		transform.localPosition += new Vector3(0f, RISE_SPEED * Time.deltaTime, 0f);
	}
}
