/*
 * Base for scene main classes. Awake loads or creates a persistent UUID, takes this object's
 * DBAccessor as the shared one, and creates one persistent asset bundle loader. moveScene shows
 * the loading screen and starts an async load whose AsyncOperation others watch.
 */
using System;
using UnityEngine;

// 各シーンのメインの基底. シーン間で共有する通信・素材・UIの参照を持つ
public class SceneBase : MonoBehaviour {
	private const string UUID_KEY = "uuid";

	// 端末ごとのプレイヤー識別子(PlayerPrefsに保存)
	public static string UUID;
	public static int userID;
	public static DBAccessor dbAccessor;
	public static LoadAssetBundle loadAssetbundle;
	// NowLoadingが設定する常駐UI
	public static GameObject load;
	public static Camera NGUICamera;
	public static GameObject NGUIPanel;
	// シーン遷移中
	public static bool moving;
	public static AsyncOperation scene_ao;

	public GameObject confirmPopupPrefab;

	protected virtual void Awake() {
		// Only the first Awake reads PlayerPrefs; later scenes reuse the static value.
		if (UUID == null) {
			UUID = PlayerPrefs.GetString(UUID_KEY, string.Empty);
			if (UUID == string.Empty) {
				// The "N" format gives 32 hex digits without hyphens.
				UUID = Guid.NewGuid().ToString("N");
				PlayerPrefs.SetString(UUID_KEY, UUID);
				PlayerPrefs.Save();
			}
		}
		// Each scene's main replaces the shared accessor; the value is null if this object has
		// none.
		dbAccessor = GetComponent<DBAccessor>();
		if (loadAssetbundle == null) {
			GameObject loaderObject = new GameObject("LoadAssetBundle");
			DontDestroyOnLoad(loaderObject);
			loadAssetbundle = loaderObject.AddComponent<LoadAssetBundle>();
		}
	}

	protected virtual void OnDestroy() {
		// Clears the accessor only if it belongs to this object, so an accessor a newer scene
		// already set is kept.
		if (dbAccessor != null && dbAccessor.gameObject == gameObject) {
			dbAccessor = null;
		}
	}

	protected virtual void OnApplicationQuit() {
		PlayerPrefs.Save();
	}

	// シーン遷移. 完了はNowLoadingがscene_aoで見る
	public static void moveScene(string name) {
		NowLoading.setVisible(true);
		NowLoading.clearNGUIChild();
		moving = true;
		scene_ao = Application.LoadLevelAsync(name);
	}

	// チュートリアルの進行状況を消す(新規プレイヤー)
	public static void clearTutorialPlayerPrefs() {
		foreach (TutorialState state in Enum.GetValues(typeof(TutorialState))) {
			PlayerPrefs.DeleteKey(Tutorial.getPlayerPrefsString(state));
		}
		PlayerPrefs.DeleteKey(Tutorial.getOpeningBattlePlayerPrefs());
		PlayerPrefs.Save();
		Tutorial.tutorialFlg = null;
	}
}
