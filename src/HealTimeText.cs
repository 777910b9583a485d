/*
 * Puts a time label on the UI "Panel" over this object's world position and moves it back there
 * whenever it is shown again. setText formats a number of seconds as h:mm:ss, or as m:ss when
 * there are no full hours.
 */
using UnityEngine;

public class HealTimeText : MonoBehaviour {
	public GameObject labelPrefab;
	int _timeVal;
	UILabel scriptLabel;
	GameObject panel;
	GameObject timeText;

	public void setTimeVal(int timeVal) {
		this._timeVal = timeVal;
	}
	
	static public GameObject Instantiate(GameObject prefab, Vector3 pos, int timeVal) {
		GameObject healTimeTextObj = UnityEngine.Object.Instantiate(prefab, pos, Quaternion.identity) as GameObject;
		HealTimeText healTimeText = healTimeTextObj.transform.gameObject.GetComponent<HealTimeText>();
		healTimeText.setTimeVal (timeVal);
		return healTimeTextObj;
	}
	
	void Start() {
		panel = GameObject.Find("Panel");
		Vector3 panelPos = panel.transform.InverseTransformPoint(transform.position);
		// The clone's scale is read before reparenting and restored afterwards, because Unity
		// keeps the world transform when the parent changes, which alters localScale.
		Vector3 localScale = Vector3.zero;
		timeText = UnityEngine.Object.Instantiate(labelPrefab) as GameObject;
		localScale = timeText.transform.localScale;
		timeText.transform.parent = panel.transform;
		timeText.transform.localScale = localScale;
		timeText.transform.localPosition = new Vector3(panelPos.x, panelPos.y, 0);
		scriptLabel = timeText.transform.FindChild("Label").GetComponent<UILabel>();
		scriptLabel.text = _timeVal.ToString();
	}
	
	void Update () {
	}

	/**
	 * 表示制御
	 * @param active 表示フラグ
	 */
	public void setActive(bool active) {
		if (timeText != null) {
			timeText.SetActive (active);
		}
		// Showing the label recomputes its Panel-local position from this object's current world
		// position.
		if (active) {
			Vector3 panelPos = panel.transform.InverseTransformPoint (transform.position);
			if (timeText != null) {
				timeText.transform.localPosition = new Vector3 (panelPos.x, panelPos.y, 0);
			}
		}
	}

	/**
	 * ラベルにテキストを入力
	 * 時間順に「時間」「分」で表示
	 * @param time(秒)
	 */
	public void setText(int time) {
		// Integer division already floors the values. For example, 3725 seconds splits into 1
		// hour, 2 minutes and 5 seconds and takes the hour branch, while 125 seconds gives 2
		// minutes and 5 seconds.
		int hour = Mathf.FloorToInt (time / 60 / 60);
		int min = Mathf.FloorToInt (time % (60 * 60) / 60);
		string sec = (time % 60).fillZero (2);
		if (hour > 0) {
			scriptLabel.text = hour + ":" + min.fillZero(2) + ":" + sec;
		} else {
			scriptLabel.text = min + ":" + sec;
		}
	}
}
