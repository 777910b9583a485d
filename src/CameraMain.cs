/*
 * Self-camera scene. On start it shows remaining/max shots from HomeData and starts a coroutine.
 * The coroutine shows the no-shots line once, or cycles the five server-supplied lines every
 * NOTICE_INTERVAL seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 自撮りカメラ(やりほー). 残り回数と, ねこのセリフ(サーバーから来るCAMERA_NOTICE_*)を出す
/// </summary>
public class CameraMain : SceneBase
{
	//撮影中に順に出すセリフ
	public static string CAMERA_NOTICE_1;
	public static string CAMERA_NOTICE_2;
	public static string CAMERA_NOTICE_3;
	public static string CAMERA_NOTICE_4;
	public static string CAMERA_NOTICE_5;
	//もう撮れない時のセリフ
	public static string CAMERA_NOTICE_100;

	//セリフの切り替え間隔(秒)
	const float NOTICE_INTERVAL = 3f;

	// Editorでの設定項目
	public UILabel noticeLabel;
	public UILabel countLabel;

	void Start()
	{
		HomeData homeData = LoadDataBase<HomeData>.Instance;
		countLabel.text = homeData.SelfCameraGachaNum + "/" + homeData.SelfCameraGachaMax;
		// Zero shots, including the 0 default when the server left the count out, selects the
		// CAMERA_NOTICE_100 line.
		StartCoroutine(showNotice(homeData.SelfCameraGachaNum > 0));
	}

	IEnumerator showNotice(bool canShoot)
	{
		if (!canShoot) {
			noticeLabel.text = CAMERA_NOTICE_100;
			yield break;
		}
		string[] notices = { CAMERA_NOTICE_1, CAMERA_NOTICE_2, CAMERA_NOTICE_3, CAMERA_NOTICE_4, CAMERA_NOTICE_5 };
		// There is no exit condition: the index wraps 0..4 until the coroutine stops with its
		// object. For example, at 15 seconds the first line shows again.
		for (int i = 0; ; i = (i + 1) % notices.Length) {
			noticeLabel.text = notices[i];
			yield return new WaitForSeconds(NOTICE_INTERVAL);
		}
	}
}
