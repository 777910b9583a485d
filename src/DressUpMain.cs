/*
 * Sets up the dress-up scene. Awake starts its BGM, and Start builds the UI under the NGUI panel.
 * If DressUpData holds a received cat whose cat_id matches the selected catID, Start builds a
 * CatStatus and spawns the Live2D cat with the chosen dress, texture and size. It also schedules a
 * start voice when startVoiceID is nonzero. Last, it runs a chain of tutorial steps, where each
 * step is started from the previous step's callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DressUpMain : SceneBase
{
    public GameObject debugPrefab;
    public GameObject UIBuilder;
    public GameObject L2DModelPrefab;
    public GameObject tutorialPrefab;

    private GameObject uiHolder;

    protected override void Awake()
    {
        base.Awake();

        UtilSound.playVolumeBGM(BGMConst.BGM_SUPER_NADE_TIME);
    }

    private void Start()
    {
        uiHolder = Instantiate(UIBuilder) as GameObject;
        // Passing false keeps the UI prefab's local layout relative to the panel instead of its
        // world position.
        uiHolder.transform.SetParent(NGUIPanel.transform, false);

		// 'こっちに来た'ネコを受け取る
		IDictionary<string, object> dic = LoadDataBase<DressUpData>.Instance.cameCatData;
		if ( dic != null ) {
			// Wraps the raw dictionary so each field can be read with a typed getValue call.
			DBResult objCat = new DBResult( dic, "", "", null );
			// A received cat with a different cat_id is ignored, so this block creates no cat at
			// all.
			if ( objCat.getValue<int>("cat_id") == LoadDataBase<DressUpData>.Instance.catID ) {
				CatStatus catStatus = new CatStatus( objCat.getValue<int>("cat_id"), objCat.getValue<int>("cat_chara_id"), objCat.getValue<int>("accessory_id"),
													objCat.getValue<string>("cat_name"),
													objCat.getValue<int>("place_id"), objCat.getValue<int>("order_no"), objCat.getValue<int>("anime_type"),
													objCat.getValue<float>("pos_x"), objCat.getValue<float>("pos_y"),
													objCat.getValue<int>("cat_love_lv"), objCat.getValue<int>("cat_love_exp_now"),
													objCat.getValue<int>("cat_love_exp_max"), objCat.getValue<int>("house_cat_love_lv") );

				// ネコオブジェクトを生成する
				GameObject catObj = SimpleModel.Instantiate(L2DModelPrefab, catStatus,
				                                         LoadDataBase<DressUpData>.Instance.dressID,
				                                         LoadDataBase<DressUpData>.Instance.texNum,
				                                         LoadDataBase<DressUpData>.Instance.sizeType, true
				                                         );
				// The love values go to the SimpleModel on the child named Live2DModel, not to the
				// root object that Instantiate returned.
				SimpleModel model = catObj.transform.FindChild( "Live2DModel" ).GetComponent<SimpleModel> ();
				model.setLoveStatus( catStatus.loveLv, catStatus.loveExpNow, catStatus.loveExpMax );

				if ( LoadDataBase<DressUpData>.Instance.startVoiceID != 0 ) {
					// The voice is deferred to the model's start callback, so it waits until
					// SimpleModel invokes it, and a startVoiceID of 0 means no voice.
					model.setStartCallback ( ()=>{
						L2DMotionConst mType = L2DMotionConst.FACE;
						// One specific dress id switches the motion to BREAST, and every other
						// dress keeps FACE.
						if ( LoadDataBase<DressUpData>.Instance.dressID == 10010 ) mType = L2DMotionConst.BREAST; 
						model.playVoice( LoadDataBase<DressUpData>.Instance.startVoiceID, mType, LoadDataBase<DressUpData>.Instance.startSerif );
					} );
				}
			}
        }

		// Each step runs only if its getEnable check passes, and a failed check also skips every
		// later step, because those are started only from inside its callback.
		if ( Tutorial.getEnable(TutorialState.SUPER_NADENADE_START) ) {
			Tutorial.Instantiate( tutorialPrefab, TutorialState.SUPER_NADENADE_START, ()=>{
				if ( Tutorial.getEnable(TutorialState.NADE_POINT) ) {
					Tutorial.Instantiate( tutorialPrefab, TutorialState.NADE_POINT, ()=>{
						if ( Tutorial.getEnable(TutorialState.NADENADE) ) {
							Tutorial.Instantiate( tutorialPrefab, TutorialState.NADENADE, ()=>{
								if ( Tutorial.getEnable(TutorialState.LOVE_LV_UP) ) {
									// Writes 1 for each listed tutorial flag and saves them before
									// the LOVE_LV_UP step is shown, not in that step's callback.
									PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.CAME_CAT), 1 );
									PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.NADE_START), 1 );
									PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.DRESSUP_START), 1 );
									PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.MENU_TO_BUY_DRESS), 1 );
									PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.SELECT_BUY_DRESS), 1 );
									PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.BUY_COMFIRM_DRESS), 1 );
									PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.BUY_DRESS_FINISH), 1 );
									PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.MENU_TO_DRESSUP), 1 );
									PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.SELECT_DRESSUP_CAT), 1 );
									PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.SELECT_USE_DRESS), 1 );
									PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.USE_DRESS_CONFIRM), 1 );
									PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.SUPER_NADENADE_START), 1 );
									PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.NADE_POINT), 1 );
									PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.NADENADE), 1 );
									PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(TutorialState.LOVE_LV_UP), 1 );
									PlayerPrefs.Save();
									Tutorial.Instantiate( tutorialPrefab, TutorialState.LOVE_LV_UP, ()=>{
										if ( Tutorial.getEnable(TutorialState.NADE_POINT_HEAL) ) {
											Tutorial.Instantiate( tutorialPrefab, TutorialState.NADE_POINT_HEAL, ()=>{
												if ( Tutorial.getEnable(TutorialState.CAN_HEAL) ) {
													Tutorial.Instantiate( tutorialPrefab, TutorialState.CAN_HEAL, ()=>{
														if ( Tutorial.getEnable(TutorialState.SUPER_NADENADE_FINISH) ) {
															Tutorial.Instantiate( tutorialPrefab, TutorialState.SUPER_NADENADE_FINISH, ()=>{
																// メニューが開いたらホームボタンへ
																Tutorial.Instantiate( tutorialPrefab, TutorialState.MENU_TO_HOME, ()=>{
																	// Walks the enum range, so every TutorialState from
																	// NADE_POINT_HEAL through MENU_TO_HOME inclusive is
																	// set, including any value not named in this chain;
																	// this depends on the enum's declared order.
																	for ( TutorialState s = TutorialState.NADE_POINT_HEAL; s <= TutorialState.MENU_TO_HOME; s++ ) {
																		PlayerPrefs.SetInt( Tutorial.getPlayerPrefsString(s), 1 );
																	}
																	PlayerPrefs.Save();
																}, TutorialCtrlState.TUTORIAL_SHOT, null, true );
															}, TutorialCtrlState.TUTORIAL_SHOT, null, true );
														}
													}, TutorialCtrlState.TUTORIAL_SHOT, null, true );
												}
											}, TutorialCtrlState.TUTORIAL_SHOT, null, true );
										}
									}, TutorialCtrlState.TUTORIAL_SHOT, null, true );
								}
							}, TutorialCtrlState.TUTORIAL_SWIPE, null, true );
						}
					}, TutorialCtrlState.TUTORIAL_SHOT, null, true );
				}
			}, TutorialCtrlState.TUTORIAL_SHOT, null, true );
		}
    }

    private void Update()
    {

    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override void OnApplicationQuit()
    {
        base.OnApplicationQuit();
    }
}
