/*
 * Shows nade point status on the shared NGUI panel. updateLeftTime copies the seconds until
 * recovery from UserData. Update then counts down each frame and redraws a minutes:seconds label.
 */
using UnityEngine;

// なでポイントの表示. 残りポイントと次の回復までの残り時間(秒読み)を出す
public class NadePoint : MonoBehaviour {
	private float leftTime;

	void Awake() {
		Vector3 localPos = transform.localPosition;
		// Reparenting keeps the world position and changes the local one, so the saved local
		// position is put back.
		transform.parent = SceneBase.NGUIPanel.transform;
		transform.localPosition = localPos;
	}

	void Update() {
		if (leftTime > 0f) {
			leftTime = Mathf.Max(0f, leftTime - Time.deltaTime);
			setTimeText();
		}
	}

	// 回復までの残り時間をステータスから取り直す
	public void updateLeftTime() {
		// Call this again after UserData changes; the countdown does not follow the status by
		// itself.
		leftTime = LoadDataBase<UserData>.Instance.status.npLeftTime;
		setTimeText();
	}

	// 残りポイントを表示し, 回復待ちなら回復する時刻の通知を出す(通知サービスはないのでログに出す)
	public void updatePushNotification() {
		PlayerStatus status = LoadDataBase<UserData>.Instance.status;
		transform.FindDeepChild("pointLabel").GetComponent<UILabel>().text = status.nadePoint.ToString();
		if (status.npLeftTime > 0) {
			Debug.Log("nade point push at " + System.DateTime.Now.AddSeconds(status.npLeftTime).ToString("HH:mm:ss"));
		}
	}

	private void setTimeText() {
		// Rounds up so a partial second still shows. For example, 61.2 s becomes 62 and shows
		// 1:02.
		int time = Mathf.CeilToInt(leftTime);
		transform.FindDeepChild("timeLabel").GetComponent<UILabel>().text = (time / 60) + ":" + (time % 60).fillZero(2);
	}
}
