/*
 * Spawns a "+value" label on the UI "Panel" at the world position where this helper was created,
 * then destroys the helper in its first Start.
 */
using UnityEngine;

public class HealText : MonoBehaviour {
	public GameObject labelPrefab;
	string _healVal;

	public void setHealVal(string healVal) {
		this._healVal = healVal;
	}

	static public GameObject Instantiate(GameObject prefab, Vector3 pos, string healVal) {
		GameObject healTextObj = UnityEngine.Object.Instantiate(prefab, pos, Quaternion.identity) as GameObject;
		HealText healText = healTextObj.transform.gameObject.GetComponent<HealText>();
		healText.setHealVal (healVal);
		return healTextObj;
	}

	void Start() {
		// The text is written into labelPrefab's own label before the prefab is cloned, so the
		// clone carries it.
		UILabel healLabel = labelPrefab.transform.FindChild("Label").GetComponent<UILabel>();
		healLabel.text = "+" + _healVal;

		GameObject panelObj = GameObject.Find("Panel");
		// The world position is converted into Panel-local space and z is dropped, so the label
		// lines up once it is reparented.
		Vector3 panelPos = panelObj.transform.InverseTransformPoint(transform.position);
		GameObject labelObj = Instantiate(labelPrefab) as GameObject;
		labelObj.transform.parent = panelObj.transform;
		labelObj.transform.localPosition = new Vector3(panelPos.x, panelPos.y, 0);
		Destroy (gameObject);
	}

	void Update () {
	}
}
