/*
 * Asks the server for the self-camera counts, writes the remaining and maximum shot counts into
 * the shared HomeData singleton, and only then moves to the camera scene. CameraMain reads those
 * counts back when it starts.
 */
using System.Collections;

/// <summary>
/// 自撮りカメラ(やりほー)のデータ
/// </summary>
public class CameraData : LoadDataBase<CameraData>
{
	/// <summary>
	/// 自撮りカメラ画面へ遷移する. 残り回数と最大回数はHomeDataに持つ
	/// </summary>
	public void cameraInit()
	{
		NowLoading.setVisible(true);
		var param = new Hashtable() {
			{"uniqueID", SceneBase.UUID}
		};

		SceneBase.dbAccessor.loadStart("cameraInit", "Camera", param, (DBResult res) => {
			var result = res.getNestResult("result");
			var homeData = LoadDataBase<HomeData>.Instance;
			// A missing key falls back to 0, which CameraMain treats as no shots left.
			homeData.SelfCameraGachaNum = result.getValue("selfCameraGachaNum", 0);
			homeData.SelfCameraGachaMax = result.getValue("selfCameraGachaMax", 0);

			SceneBase.moveScene("camera");
		});
	}
}
