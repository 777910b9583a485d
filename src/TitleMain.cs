/*
 * Drives the title scene. Start waits for a UUID and requests bundle versions from the server. It
 * stores them in Environment, then queues eight asset-bundle loads shown by a gauge and a counter.
 * Update tracks progress, and when loadCnt reaches 8 it hides the gauge, fires OnFinishedLoadEvent
 * and plays a random title voice. After that, long swiping offers a cache clear, and quitting
 * mid-load also clears the cache.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

//タイトル
public class TitleMain : SceneBase {
	// Editorでの設定項目
    public GameObject debugPrefab;
    public GameObject loadGaugePrefab;
	public GameObject loadCntPrefab;
	public GameObject noahPrefab;
	public GameObject testEffectPrefab;
    private Gauge gauge;
    private UILabel label;
    private int loadCnt;
	private bool isBanner;
	private bool init;
	private int resetCnt;
	public UnityEngine.Events.UnityEvent OnFinishedLoadEvent;


	//素材のリロード可能かどうか
	public static bool resourceResetEnable=true;

	/// <summary>
	/// The lookup by name works because the created object is renamed to Noah, so a later Awake
	/// finds it and does not create a second one.
	/// </summary>
	protected override void Awake(){
		base.Awake();
		if (GameObject.Find("Noah") == null)
		{
			GameObject noahObj = Instantiate(noahPrefab) as GameObject;
			noahObj.name="Noah";
		}
	}

	void Start(){
		NowLoading.setVisible(false);
		loadCnt=0;
		isBanner=false;
		init=false;
		UtilSound.playVolumeBGM(BGMConst.BGM_TITLE,true);
		StartCoroutine("waitInit");
	}

	IEnumerator waitInit(){
		// Polls once per frame until UUID has a value.
		while(UUID==null){
			yield return null;
		}

		NowLoading.setVisible(true);
		var post=new Hashtable(){{"uniqueID",UUID}};
		dbAccessor.loadStart("getBundleVersion","Index",post,bundleVersion);
	}

	private void bundleVersion(DBResult res){
        NowLoading.setVisible(false);

        // Each key below falls back to 0, null string or 0u when the nested result lacks it.
        res = res.getNestResult("result");
        // バージョン取得
        Environment.IOS_INVITE_VERSION = res.getValue("ios_invite_version", 0);
        // 素材のバージョン
        Environment.RESOURCE_VERSION = res.getValue("resource_version", 0);
        // その他のバージョン
        Environment.OTHER_BUNDLE_VERSION = res.getValue("other_bundle_version", 0);
        // スキルのバージョン
        Environment.SKILL_BUNDLE_VERSION = res.getValue("skill_bundle_version", 0);
        // イベントのバージョン
        Environment.EVENT_BUNDLE_VERSION = res.getValue("event_bundle_version", 0);
        // アクセサリーのバージョン
        Environment.ACCESSORY_BUNDLE_VERSION = res.getValue("accessory_bundle_version", 0);
        // キャラのバージョン
        Environment.CHARA_BUNDLE_VERSION = res.getValue("chara_bundle_version", 0);
        // 追加キャラのバージョン
        Environment.CHARA2_BUNDLE_VERSION = res.getValue("chara2_bundle_version", 0);
        // 追追加キャラのバージョン
        Environment.CHARA3_BUNDLE_VERSION = res.getValue("chara3_bundle_version", 0);
        // キャラボイスのバージョン
        Environment.VOICE_BUNDLE_VERSION = res.getValue("voice_bundle_version", 0);
        // 追加キャラボイスのバージョン
        Environment.VOICE2_BUNDLE_VERSION = res.getValue("voice2_bundle_version", 0);
        // 追追加キャラボイスのバージョン
        Environment.VOICE3_BUNDLE_VERSION = res.getValue("voice3_bundle_version", 0);
        // エネミーAAのネコID
        Environment.VER1_BUNDLE_CAT_ID = res.getValue("ver1_bundle_cat_id", 0);
        Environment.VER2_BUNDLE_CAT_ID = res.getValue("ver2_bundle_cat_id", 0);
		// エネミーのキャラID
        Environment.VER1_BUNDLE_CHARA_ID = res.getValue("ver1_bundle_chara_id", 0);
        Environment.VER2_BUNDLE_CHARA_ID = res.getValue("ver2_bundle_chara_id", 0);
        // タイトル時に鳴く キャラID一覧
        Environment.TITLE_CALL_CHARA_IDS = res.getValue("title_call_chara_ids", default(string));
        // ゲームURL
        Environment.GOOGLE_PLAY_ID=res.getValue("google_play_id", default(string));
		Environment.APPLE_STORE_ID=res.getValue("apple_store_id", default(uint));
		Environment.APPLE_STORE_NAME=res.getValue("apple_store_name", default(string));

        this.gauge = (UnityEngine.Object.Instantiate(this.loadGaugePrefab) as GameObject).GetComponent<Gauge>();
        this.label = (UnityEngine.Object.Instantiate(this.loadCntPrefab) as GameObject).transform.FindChild("Label").GetComponent<UILabel>();

        this.gauge.setMaxValue(100);

        Resources.UnloadUnusedAssets();
        TaskAsset task = new TaskAsset();

        // fileName stays empty for every load task.
        string fileName = "";
        int i = 0;

        for (i = 0; i < 8; ++i)
        {
            // NOTE: ユニットのAssetBundleはdl時に分割するため、1度に全てをロードせずに1つずつにする事で最大DLデータ容量を抑える
            var index = i;

			// The loop casts 0 through 7 to AssetBundleType, one task per bundle type.
			task.addLoadTask((LoadAssetBundle.AssetBundleType)i, fileName, (obj) =>
            {
                ++this.loadCnt;
				SceneBase.loadAssetbundle.unload(index);
            });
        }
        task.exec();

        // Set last so that Update does not touch gauge or label before they exist.
        this.init = true;
    }

	void Update () {
		if(init){
	        // The label counts finished callbacks out of 8. The gauge shows the loader's own
	        // loadCnt on the scale of 100 set above.
	        label.text = loadCnt + "/" + 8;
	        gauge.setValue((SceneBase.loadAssetbundle.loadCnt));

			// loadCnt is above 8 only after the completion block below has run. resetCnt counts
			// frames in which swipeTest is true and is not reset between swipes, so the 301st such
			// frame opens the dialog.
			if(loadCnt>8 && DialogPopup.isClose && resourceResetEnable){
				bool swipe=Util.swipeTest();
				if(swipe){
					resetCnt++;
					if(resetCnt>300){
						resetCnt=0;
						DialogPopup.popup(confirmPopupPrefab,"次回起動時に素材を再DLするにゃ！\n(一度アプリは終了するにゃ)","素材の再DL",()=>{
							// Clears Unity's asset-bundle cache and quits, so bundles download
							// again on the next start.
							Caching.CleanCache();
							Application.Quit();
						},null,DialogPopup.Type.IIE_HAI);
					}
				}
			}

	        // Raising loadCnt to 9 makes this block run only once, and it also enables the reset
	        // check above from the next frame on.
	        if (loadCnt == 8)
	        {
	            loadCnt += 1;
	            gauge.setVisible(false);
	            label.transform.parent.gameObject.SetActive(false);
				OnFinishedLoadEvent.Invoke();

				// The IDs are comma-separated. For example, "3,7,12" gives three entries, and
				// Random.Range(0, 3) returns 0, 1 or 2 because the int maximum is exclusive.
				string[] callIdStrs = Environment.TITLE_CALL_CHARA_IDS.Split(',');
				int callIdIdx = UnityEngine.Random.Range(0, callIdStrs.Length);
				UtilSound.playVolumeVoice(VoiceConst.VOICE_TITLE, int.Parse(callIdStrs[callIdIdx]),false);
	        }
		}
		// The banner opens on the first Update, whether loading has started or not.
		if(!isBanner){
			Debug.Log("nyanko_noah : NoahManager.Instance.OpenBanner();");
			NoahManager.Instance.OpenBanner();
			isBanner=true;
		}
	}

	protected override void OnDestroy(){
		base.OnDestroy();
		Debug.Log("nyanko_noah : NoahManager.Instance.CloseBanner();");
		NoahManager.Instance.CloseBanner();
	}


	protected override void OnApplicationQuit(){
		// The cache is cleared only when loading began but did not finish, so the next start
		// downloads the bundles again.
		if(init && loadCnt<8){
			Caching.CleanCache();
		}
		base.OnApplicationQuit();
	}
}
