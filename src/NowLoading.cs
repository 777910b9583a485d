/*
 * Runs the persistent loading overlay and the global touch effects. Awake keeps the UI root and
 * the cat, mask and fade children across scene loads, records the NGUI camera and panel on
 * SceneBase, and starts hidden. Each frame, Update watches SceneBase.moving and the scene's async
 * operation; once loading is done it plays the fade-out, then waits past LOAD_WAIT_MIN_CNT frames
 * before hiding the overlay and clearing moving. Update also spawns a paw effect on taps, moves
 * pooled stars on swipes and updates the BGM.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NowLoading : MonoBehaviour
{
	// 定数
	private const int LOAD_WAIT_MIN_CNT = 15;	// 最小ロード待機カウント

	public GameObject nikukyuPrefab;
	public GameObject swipePrefab;
	// パーティクル定数
	private const int STAR_NUM = 10;		// 許容限界星エフェクト

		
	private static GameObject mask;
	private static GameObject fade;
	private static GameObject debugText;
	private int loadCnt = 0;

	private Camera _camera = null;
	private GameObject _panel = null;
	private int      swipeEffectCnt  = 0;
	private int      swipeStarNo 	 = 0;
	private List<GameObject> swipeStarList = new List<GameObject>();
	private static GameObject avatar = null;
	private static bool avatarVisible;
	private static GameObject cat = null;
	/// <summary>
	/// The mask is shown and hidden together with the cat in setVisible, so this reports whether
	/// the loading overlay is up.
	/// </summary>
	public static bool IsFade
	{
		get
		{
			return mask.activeSelf;
		}
	}

	void Awake()
	{
		SceneBase.load = GameObject.Find ("UI");
		DontDestroyOnLoad (SceneBase.load);

		cat = transform.FindChild("cat").gameObject;
		DontDestroyOnLoad(cat);
		mask = transform.FindChild("mask").gameObject;
		DontDestroyOnLoad(mask);
		fade = transform.FindChild("fade").gameObject;
		DontDestroyOnLoad(fade);

		// info view connection
		debugText = GameObject.Find("specView");
		debugText.SetActive(false);
		
		SceneBase.NGUICamera = GameObject.Find("NGUICamera").GetComponent<Camera>();
		SceneBase.NGUIPanel = GameObject.Find("Panel");
		
		setVisible(false);

		// モーダルとかぶるので初期化時非活性にする
		fade.SetActive(false); 
	}

	void Update()
	{
		if( SceneBase.moving && SceneBase.scene_ao != null && SceneBase.scene_ao.isDone ) {
			// The fade-out starts only on the first frame after loading finishes; loadCnt then
			// counts to 16 frames before the overlay is hidden.
			if( loadCnt == 0 ) {
				fadeOut();
			}			
			// ロード中は事前に前の画面を非アクティブにするのでNowLoading画像は非アクティブにならないように遅延で非アクティブを行う
			loadCnt++;
			if(loadCnt > LOAD_WAIT_MIN_CNT )
			{
				loadCnt = 0;
				setVisible(false);
				SceneBase.moving = false;
			}
		}
		
		tapEffect();
		
		UtilSound.updateBGM();
	}

	// タップ時のエフェクト
	private void tapEffect()
	{
		
		// for tap effects
		if ( _camera == null ) {
			_camera = SceneBase.NGUICamera;
			if ( _camera == null ) {
				_camera = GameObject.Find("NGUICamera").GetComponent<Camera>();
			}
		}
		if ( _panel == null ) {
			_panel = SceneBase.NGUIPanel;
		}
		
		// 星エフェクト生成
		if( swipeStarList.Count == 0 || swipeStarList[swipeStarNo] == null ) {
			swipeStarList.Clear();
			for( int i = 0; i < STAR_NUM; i++ ) {
				swipeStarList.Add( Instantiate(swipePrefab) as GameObject );
			}
		}
		
		// setting
		bool enableBkup = Util.hitEnable;
		Util.setHitEnable(true);
		
		// check tap
		if ( Util.shotTest() )
		{
			// create tap effect
			Vector3 pos = _camera.ScreenToWorldPoint(Input.mousePosition);
			GameObject effect = Instantiate(nikukyuPrefab, new Vector3(pos.x, pos.y), Quaternion.identity) as GameObject;
			effect.transform.parent = _panel.transform;
		}
		
		// check swipe
		if( Util.swipeTest() ) {
			swipeEffectCnt++;
			// 星のエフェクト表示を加工
			if( swipeEffectCnt > 2 ) {
				swipeEffectCnt = 0;
				swipeStarNo++;
				if( swipeStarNo >= STAR_NUM  ) {
					swipeStarNo	= 0;
				}
				Vector3 pos = _camera.ScreenToWorldPoint(Input.mousePosition);
				// swipe仕込み処理
				float baseScopeNum = 4.0f;
				int randX = UnityEngine.Random.Range(1,(int)baseScopeNum);
				int randY = UnityEngine.Random.Range(1,(int)baseScopeNum);
				// randX and randY are 1 to 3, so each offset is 0.05*r - 0.1, which gives -0.05, 0
				// or +0.05 around the pointer.
				swipeStarList[swipeStarNo].GetComponent<SwipeStarEffect>().setPos( new Vector3( (pos.x + 0.05f * randX) - (baseScopeNum/2) * 0.05f ,(pos.y + 0.05f * randY) - (baseScopeNum/2) * 0.05f  )); // 表示物の座標を設定する
			}
		}
		
		// restore value
		Util.setHitEnable(enableBkup);
	}

	public static void setVisible(bool visible)
	{
		if (cat != null)
		{
			bool pre = cat.activeSelf;
			// Acts only on a change, so repeated calls do not overwrite the saved avatar state.
			if (pre != visible)
			{
				if (visible)
				{
					avatar = GameObject.Find("CardAvatar");
					if (avatar != null)
					{
						avatarVisible = avatar.activeSelf;
						avatar.SetActive(false);
					}
				}
				else
				{
					if (avatar != null)
						avatar.SetActive(avatarVisible);
				}
				cat.SetActive(visible);
				mask.SetActive(visible);
				Util.setHitEnable(!visible);
			}
		}
	}
	
	public static void fadeIn()
	{
		fade.SetActive(true);
		// Rewinding to zero restarts the fade even if it is already playing.
		fade.animation["fadeInNGUI"].time = 0.0f;
		fade.animation.Play("fadeInNGUI");
	}
	
	public static void fadeOut()
	{
		fade.SetActive(true);
		fade.animation["fadeOutNGUI"].time = 0.0f;
		fade.animation.Play("fadeOutNGUI");
	}
	
	// NGUICamera配下のPanelにぶら下がってるObjectを削除する
	public static void clearNGUIChild() {
		GameObject uiV2Panel = SceneBase.NGUIPanel;
		if( uiV2Panel != null ) {
			foreach(Transform child in uiV2Panel.transform ) {
				// Keeps the loading cat's anchor while clearing everything else under the panel.
				if( child.name != "loadCatAnchor" ) {					
					Destroy( child.gameObject );
				}
			}
		}
	}

    // アプリケーション終了
    void OnApplicationQuit()
    {
    }
}
