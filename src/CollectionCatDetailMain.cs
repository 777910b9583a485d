/*
 * Runs the collection cat detail scene. Awake builds the UI holder, wires the voice and profile
 * buttons, and creates the Live2D model for the cat selected in CatDetailData. Opening the profile
 * destroys any voice window, and playing a voice hides the voice window. The model's text-window
 * close event brings the voice window back unless a profile window exists. getL2DMotionID turns
 * each voice's release data into the motion played with it.
 */
using UnityEngine;
using System.Collections.Generic;

public class CollectionCatDetailMain : SceneBase
{

    /// <summary>
    /// SimpleModelのプレハブ
    /// </summary>
    public GameObject simpleModelPrefab;

    public GameObject uiHolderPrefab;

    private GameObject uiHolder;

    public GameObject profileWindowPrefab;
    private GameObject profileWindow;
    /// <summary>
    /// ボイス選択ウィンドウのプレハブ
    /// </summary>
    public GameObject voiceWindowPrefab;
    /// <summary>
    /// Current voice window: null if it was never opened or the profile replaced it, and inactive
    /// while a voice plays.
    /// </summary>
    private GameObject voiceWindow;

    //live2Dモデル
    private SimpleModel live2dModel;


    /// <summary>
    /// スタート時の初期化お処理
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        uiHolder = Instantiate(uiHolderPrefab) as GameObject;

        uiHolder.transform.FindDeepChild("sceneNamelabel").GetComponent<UILabel>().text =
            LoadDataBase<CatDetailData>.Instance.targetCatData.defaultName;

        var voiceButton = uiHolder.transform.FindDeepChild("buttonVoice").GetComponent<SimpleButton>();
        voiceButton.onClickEvent.AddListener(() =>
            {
                PopupVoiceWindow();
            });
        var profileButton = uiHolder.transform.FindDeepChild("buttonProfile").GetComponent<SimpleButton>();

        profileButton.onClickEvent.AddListener(() =>
            {
                PopupProfileWindow();
            });

        SetupLive2DMovel();
    }

    /// <summary>
    /// Live2dモデルをセットアップしたりする
    /// </summary>
    private void SetupLive2DMovel()
    {

        var catDetailData = LoadDataBase<CatDetailData>.Instance.targetCatData;
        // Only the ids, name and love values come from the detail data; the other status fields
        // are passed as 0.
        var catStatus = new CatStatus(
            catDetailData.catId, 
            catDetailData.catCharaId, 
            0, 
            catDetailData.name, 
            0,
            0,
            0,
            0,
            0,
            catDetailData.loveLv,
            catDetailData.loveExpNow,
            catDetailData.loveExpMax,
            0
        );

        //ドレスの番号
        int nowDressId = catDetailData.dressID;
        //テクスチャの番号
        int textureNum = catDetailData.live2dTextureNum;
        //テクスチャの大きさ
        int textureSizeType = catDetailData.live2dTextureSizeType;
        //発光化してるかどうか
        var insShowCatLive2d = SimpleModel.Instantiate(simpleModelPrefab, catStatus, nowDressId, textureNum, textureSizeType, false);
        //猫モデル
        live2dModel = insShowCatLive2d.transform.FindChild("Live2DModel").gameObject.GetComponent<SimpleModel>();

        live2dModel.setLoveStatus(catDetailData.loveLv, catDetailData.loveExpNow, catDetailData.loveExpMax);

        live2dModel.nadePointEnable = false;
        //テキストウィンドウが＆の表示に変わったら

        live2dModel.OnCloseTextWindow += () =>
            {
            Debug.LogWarning("onclose text window.");
            // Unity's equality reports a destroyed object as null, so only a profile window that
            // still exists blocks reshowing the voice window.
            if (profileWindow != null)
            {
				//何もしない
            }
            else if (voiceWindow != null && !voiceWindow.activeSelf)
            {
                    voiceWindow.SetActive(true);
            }
            };

    }

	/// <summary>
	/// ボイスのモーション番号取得する
	/// </summary>
	/// <returns>モーション番号</returns>
	/// <param name="voiceData">ボイスデータ</param>
	private static L2DMotionConst getL2DMotionID(CollectionVoiceData voiceData)
	{
		// One specific releaseType and releaseValue pair maps to BREAST before the table is
		// checked.
		if (voiceData.releaseType == 2 && voiceData.releaseValue == 10010)
		{
			return L2DMotionConst.BREAST;
		}

        // The table is rebuilt on every call. For example, releaseType 9 gives EAR, while 5 is
        // absent, so it logs an error and falls back to WAIT.
        var dict = new Dictionary<int, L2DMotionConst>()
        {
            {0, L2DMotionConst.WAIT},
            {1, L2DMotionConst.FACE},
            {2, L2DMotionConst.FACE},
            {3, L2DMotionConst.HEAD},
            {4, L2DMotionConst.HEAD},
            {6, L2DMotionConst.WAIT},
            {8, L2DMotionConst.NECK},
            {7, L2DMotionConst.HEAD},
            {10, L2DMotionConst.FACE},
            {11, L2DMotionConst.BREAST},
            {9, L2DMotionConst.EAR},
            {12, L2DMotionConst.TAIL},
        };

        if( !dict.ContainsKey(voiceData.releaseType))
        {
            Debug.LogError("Unknown release type. \nvoice id = " + voiceData.voiceId  + ", release type = " + voiceData.releaseType + ", release value = " + voiceData.releaseValue);
            return L2DMotionConst.WAIT;
		}

        return dict[voiceData.releaseType];
	}


    /// <summary>
    /// プロフィールウィンドウを生成する
    /// </summary>
    private void PopupProfileWindow()
    {
        // The two windows are never kept together: any voice window is destroyed and its reference
        // cleared before the profile is created.
        if (voiceWindow != null)
        {
            Destroy(voiceWindow);
            voiceWindow = null;
        }
        profileWindow = Instantiate(profileWindowPrefab) as GameObject;

        //セーブ完了音
        UtilSound.playVolumeSE(SEConst.SE_HEAL);
    }


    /// <summary>
    /// ボイスウィンドウを表示する
    /// </summary>
    private void PopupVoiceWindow()
    {
        // There are three cases: no window creates and wires one, a hidden window is reactivated,
        // and a visible window is left as is with no sound.
        if (voiceWindow == null)
        {
            Debug.LogWarning("open pop up menu.");
            voiceWindow = Instantiate(voiceWindowPrefab) as GameObject;
            var voiceListWindow = voiceWindow.GetComponent<CatVoiceListWindow>();
            voiceListWindow.OnPlayVoiceEvent += (voiceData) =>
            {
                Debug.LogWarning("play voice start.");
				// Playback hides the window; the model's text-window close event shows it again.
				live2dModel.playVoice(voiceData.voiceId, getL2DMotionID(voiceData), voiceData.serif);
				voiceWindow.SetActive(false);
            };
            //セーブ完了音
            UtilSound.playVolumeSE(SEConst.SE_HEAL);
        }
        else if (!voiceWindow.activeSelf)
        {
            Debug.LogWarning("repop window.");
            voiceWindow.SetActive(true);
            //セーブ完了音
            UtilSound.playVolumeSE(SEConst.SE_HEAL);
        }
    }
}
