/*
 * Drives an interactive Live2D cat. Start queues asynchronous loads of its textures, moc data and
 * seven motions, and Update builds the model once all have arrived, then animates breathing,
 * blinking, drag-following angles, an idle tail swing and voice-driven lip sync every frame.
 * Strokes over body-part colliders, detected in checkNade, spawn hearts and periodically request
 * affection gains that nadeResult applies. Releasing the pointer after a stroke plays that part's
 * motion and a voice from lotteryVoice with a text window, which voiceFinish ends. The static
 * Instantiate must set status, size type and texture count before Start reads them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class SimpleModel : MonoBehaviour
{
	
	/// <summary>
	/// Frames the idle tail mode lasts; tailModeCnt must exceed it, so the mode ends on the 181st
	/// frame.
	/// </summary>
	private const int TAIL_MODE_CNT = 180;
	private const int DRAG_BUF_CNT = 120;
	
	/// <summary>
	/// Each list needs at least eight colliders in the order initCollider reads them: head, face,
	/// neck, breast, ear1, ear2, tail, abdomen.
	/// </summary>
	public Collider[] colliderList1;
	public Collider[] colliderList2;
	public Collider[] colliderList3;
	
	private Collider head, face, neck, breast, ear1, ear2, tail, abdomen;
	
	public GameObject heartPrefab;
	public GameObject loveUpText;
	public GameObject textWindow;
	public GameObject lvUpEffect;
	public GameObject voiceReleaseEffect;
	public GameObject nadePointPrefab;
	public GameObject loveStatusPrefab;
	public GameObject tutorialPrefab;
	
	private NadePoint nadePoint;
	private LoveStatus loveStatus;
	
	/// <summary>
	/// Thresholds counted in stroke frames: a heart on every 16th hit, a server request on every
	/// 81st; NADE_INIT_CNT bounds the miss counter.
	/// </summary>
	public static int NADE_EFFECT_CNT = 15;
	public static int NADE_LOVEUP_CNT = 80;
	public static int NADE_INIT_CNT = 1200;
	
	private const float ANIME_TAIL_DEFAULT = 0.5f;
	/// <summary>
	/// mtn is filled in this order and startMotion indexes it with the L2DMotionConst value, so
	/// index 0 must stay the looping wait motion.
	/// </summary>
	public static string[] mtnNameList = new string[]{"wait", "neck", "head", "face", "breast", "ear", "tail"};
	
	public List<Texture2D> tex;
	
	public List<TextAsset> mtn;
	public TextAsset moc;
	
	private int dressID;

	private bool motioning;
	
	private CatStatus _sts;
	private Camera _camera;
	private int nadeCnt;
	private int effectCnt;
	private int nadeInitCnt;
	/// <summary>
	/// Last stroked part; it persists across frames until voiceFinish clears it, so a later pointer
	/// release still triggers that part's motion.
	/// </summary>
	private Collider hitCollider;

	private TextWindow textWindowScript;

	private bool nadeEnable;

	private VoidCallback startCallback;

	private bool releaseUpdateFlg;


	public event System.Action OnCloseTextWindow;
	public void setSts(CatStatus sts){
		_sts = sts;
	}
	public void setDressID(int _dressID){
		dressID = _dressID;
	}
	
	private int texNum;
	public void setTexNum(int _texNum){
		texNum = _texNum;
	}
	
	private int sizeType;
	public void setSizeType(int _sizeType){
		sizeType = _sizeType;
	}
	
	public void setNadeEnable(bool _nadeEnable){
		nadeEnable = _nadeEnable;
	}

	public void setStartCallback(VoidCallback _startCallback){
		startCallback = _startCallback;
	}

	public bool nadePointEnable{
		set{
			if(nadePoint != null){
				nadePoint.gameObject.SetActive(value);
			}
		}
	}

	public bool loveStatusEnable{
		set{
			if(loveStatus != null){
				loveStatus.gameObject.SetActive(value);
			}
		}
	}
	
	/// <summary>
	/// Creates the cat at the status position and configures the SimpleModel on its Live2DModel
	/// child; Unity runs Start only later, so these values are in place when Start reads them.
	/// </summary>
	public static GameObject Instantiate(GameObject prefab, CatStatus sts, int dressID, int texNum, int sizeType, bool nadeEnable = false){
		GameObject catObj = GameObject.Instantiate(prefab, sts.pos, Quaternion.identity) as GameObject;
		SimpleModel simpleModel = catObj.transform.FindChild("Live2DModel").GetComponent<SimpleModel>();
		simpleModel.setSts(sts);
		simpleModel.setDressID(dressID);
		
		simpleModel.setTexNum(texNum);
		simpleModel.setSizeType(sizeType);
		simpleModel.setNadeEnable(nadeEnable);
		
		return catObj;
	}

	private void Awake(){
		GameObject nadePointObj = GameObject.Instantiate(nadePointPrefab) as GameObject;
		nadePoint = nadePointObj.GetComponent<NadePoint>();

		GameObject loveStatusObj = GameObject.Instantiate(loveStatusPrefab) as GameObject;
		loveStatus = loveStatusObj.GetComponent<LoveStatus>();
	}
	
	void Start ()
	{
		_camera = Camera.main;

		tex = new List<Texture2D>();

		this.initCollider();
		
		TaskAsset task = new TaskAsset();
		
		tex = new List<Texture2D>();
		// Each slot is reserved with null and filled by index in its callback, so results may
		// arrive in any order; cnt is copied because the lambda would otherwise capture the shared
		// loop variable.
		for(int i = 0; i < texNum; i++){
			int cnt = i;
			
			tex.Add(null);
			
			task.add(delegate() {
				Util.getLive2DTexture(_sts.catID, dressID, cnt, delegate(Texture2D obj) {
					tex[cnt] = obj;
					
					loadCnt++;
					task.delete();
				});
			});
		}
		
		task.add(delegate() {
			Util.getLive2DMoc(_sts.catID, dressID, delegate(TextAsset obj){
				moc = obj;
				
				loadCnt++;
				task.delete();
			});
		});
		
		mtn = new List<TextAsset>();
		
		for(int loop = 0, length = mtnNameList.Length; loop < length; loop++){
			int cnt = loop;
			string name = mtnNameList[cnt];
			mtn.Add(null);
			task.add(delegate() {
				Util.getLive2DMtn(_sts.catID, dressID, name, delegate(TextAsset obj) {
					mtn[cnt] = obj;

					loadCnt++;
					task.delete();
				});
			});
		}
		
		task.exec();

		updateNadePoint ();
		
	}
	
	private int loadCnt;
	private bool ready;
	private bool init;
	/// <summary>
	/// Builds the model from the moc bytes, binds textures by index and maps canvas x from 0 to w
	/// and y from w to 0 into clip space, so canvas y 0 is at the top.
	/// </summary>
	private void load(){
		this.live2DModel = live2d.Live2DModelUnity.loadModel(this.moc.bytes);
		this.live2DModel.setRenderMode(1);
		
		for(int i = 0; i < tex.Count; i++){
			this.live2DModel.setTexture(i, tex[i]);
		}
		
		float w = this.live2DModel.getCanvasWidth();
		float h = this.live2DModel.getCanvasHeight();
		
		this.live2DCanvasPos = Matrix4x4.Ortho(0, w, w, 0, -50.0f, 50.0f);
	}
	
	void Update ()
	{
		if(!ready){
			NowLoading.setVisible(true);
		}

		// All assets are in when the count equals textures plus seven motions plus the moc; with
		// texNum 2 that is 10.
		if(loadCnt == texNum + mtnNameList.Length + 1 && !ready){

			ready = true;
		}

		// First ready frame only: initialises Live2D, builds the model, hides the indicator, runs
		// the start callback once and starts the looping wait motion, then draws in the same
		// frame.
		if(ready && !init){
			init = true;

			live2d.Live2D.init ();
			
			load ();
			
			this.motionManager = new live2d.MotionQueueManager ();
			this.motionManager2 = new live2d.MotionQueueManager ();
			
			NowLoading.setVisible(false);

			if(startCallback != null){
				startCallback();
				startCallback = null;
			}

			if(this.motion == null){
				this.motion = live2d.Live2DMotion.loadMotion(this.mtn[0].bytes);
				this.motion.setLoop (true);
				
				this.motionManager.startMotion (this.motion, false);
			}
		}else if(!ready){
			return;
		}
		
		if(Application.isPlaying == false){
			if(this.live2DModel != null){
				this.live2DModel.update();
				this.live2DModel.draw();
			}
			return;
		}

		if(this.live2DModel == null)
		{
			load ();
			return;
		}
		
		double timeMSec = live2d.UtSystem.getUserTimeMSec();
		
		
		
		// Breath follows 0.5 + 0.5·sin(2πt/3) with t in seconds, a 3-second cycle from 0 to 1; at
		// t = 0.75 s it reaches 1.
		double t = (timeMSec) / 1000;
		double f = t * 2 * Math.PI;
		
		this.live2DModel.setParamFloat("PARAM_BREATH", (float)(0.5 + 0.5 * System.Math.Sin(f / 3.0d)));
		
		this.eyeBlink.setParam(this.live2DModel);
		
		// drag is set only on the frame the single touch ends or the left mouse button is
		// released, so it signals a release.
		bool drag = false;
		if(Input.touchCount == 1){
			Touch touch = Input.touches[0];
			if(touch.phase == TouchPhase.Ended){
				drag = true;
			}
		}else if(Input.GetMouseButtonUp(0)){
			drag = true;
		}
		
		bool cheek = false;

		// Parts are tested in priority order and the chain stops at the first hit, so at most one
		// checkNade call per frame counts a stroke; both ears map to ear1, abdomen to neck, and
		// the tail counts only while its idle swing is at full amplitude.
		if(checkNade(ear1) || checkNade(ear2))	{	hitCollider = ear1; cheek=true;}//mtn index=5
		else if(checkNade (neck) || checkNade(abdomen))	{	hitCollider = neck; cheek=true; }//mtn index = 1
		else if(checkNade (head))	{	hitCollider = head; cheek=true; }//mtn index = 2
		else if(checkNade (face))	{	hitCollider = face; cheek=true; }//mtn index = 3
		else if(checkNade (breast))	{	hitCollider = breast; cheek=true; }//mtn index = 4
		else if(tailMode && animeTail == ANIME_TAIL_DEFAULT && checkNade(tail)){	hitCollider = tail; cheek=true; }

		// Motion starts before voice because startMotion sets motionTime, which startVoice passes
		// on to the text window and voiceFinish.
		if(!motioning && drag && hitCollider == neck){
			startMotion(L2DMotionConst.NECK);
			startVoice(8);
		}else if(!motioning && drag && hitCollider == head){
			startMotion(L2DMotionConst.HEAD);
			startVoice(7);
		}else if(!motioning && drag && hitCollider == face){
			startMotion(L2DMotionConst.FACE);
			startVoice(10);
		}else if(!motioning && drag && hitCollider == breast){
			startMotion(L2DMotionConst.BREAST);
			startVoice(11);
		}else if(!motioning && drag && hitCollider == ear1){
			startMotion(L2DMotionConst.EAR);
			startVoice(9);
		}else if(!motioning && drag && hitCollider == tail){
			tailModeCnt = 0;
			tailMode = false;
			animeTail = 0;
			startMotion(L2DMotionConst.TAIL);
			startVoice(12);
		}

		// The wait motion loops, so this fires when a part motion ends: motioning clears and the
		// wait motion restarts.
		if(this.motionManager != null && this.motionManager.isFinished())
		{
			//モーションの再生が終了していたら、待機モーションの再生を開始す
					
						motioning = false;
						startMotion(L2DMotionConst.WAIT);
		
		}
		
		//モーションの更新
		this.motionManager.updateParam(this.live2DModel);
		
		//ドラッグ追従モーション
		this.dragMgr.update();
		
		this.live2DModel.setMatrix(transform.localToWorldMatrix * this.live2DCanvasPos);
		
		//頭移動再生中はドラッグ中断（いずれキューに積んでおけば連打でもうぉｋ）
		if(!motioning)
		{
			// Mouse position is normalised to -1..1 per axis, e.g. screen centre gives 0 and the
			// right edge 1; head angle then spans ±30, body ±10 and eyes ±1.
			Vector3 mousePos = Input.mousePosition;
			
			//マウスが押されたら、マウスが掴まれているというフラグを経て、位置を設定する
			if (Input.GetMouseButton(0))
			{
				//マウスの現ドラッグ位置から-1..1座標系への変換
				this.dragMgr.Set(mousePos.x / UnityEngine.Screen.width * 2 - 1, mousePos.y / UnityEngine.Screen.height * 2 - 1);
			}
			else if(Input.GetMouseButtonUp(0))
			{
				//なにもしてないときに頭ふりふりルート混入しちゃうからゼロ化
				this.dragMgr.Set(0,0);
			}
			
			//追従しまーす
			this.live2DModel.setParamFloat("PARAM_ANGLE_X", this.dragMgr.getX() * 30);
			this.live2DModel.setParamFloat("PARAM_ANGLE_Y", this.dragMgr.getY() * 30);
			this.live2DModel.setParamFloat("PARAM_BODY_ANGLE_X", this.dragMgr.getX() * 10);
			
			//眼球操作
			this.live2DModel.setParamFloat("PARAM_EYE_BALL_X", this.dragMgr.getX());
			this.live2DModel.setParamFloat("PARAM_EYE_BALL_Y", this.dragMgr.getY());
			
		}
		
		if(cheek){
			this.live2DModel.setParamFloat("PARAM_CHEEK", 1);
		}

		if(!(motioning)){
			// When idle, each frame has a 20 in 10000 chance to start tail mode; the swing then
			// grows 0.01 per frame up to 0.5, reached after 50 frames, so PARAM_TALE_1 runs from
			// 0.5 to 1.0 and decays back afterwards.
			int tailRand = UnityEngine.Random.Range(0, 10000);
			if(tailRand < 20) tailMode = true;
			
			if(tailMode){
				tailModeCnt++;
				if(tailModeCnt > TAIL_MODE_CNT) {
					tailModeCnt = 0;
					tailMode = false;
				}
				animeTail += 0.01f;
				if(animeTail > ANIME_TAIL_DEFAULT) animeTail = ANIME_TAIL_DEFAULT;
				this.live2DModel.setParamFloat("PARAM_TALE_1", ANIME_TAIL_DEFAULT + animeTail);
			}else{
				animeTail -= 0.01f;
				if(animeTail <= 0) animeTail = 0;
				this.live2DModel.setParamFloat("PARAM_TALE_1", ANIME_TAIL_DEFAULT + animeTail);
			}
		}
		
	
		AudioSource voiceSource = UtilSound.getVoiceAudioSource(_sts.charaID);
		if (voiceSource != null) {
			// Copies 1024 samples of the voice output; volume is their mean square, positive
			// whenever any sample is non-zero.
			voiceSource.GetOutputData(waveData_, 0);
		}
		volume = waveData_.Select(x => x * x).Sum() / (float)waveData_.Length;

		if(paku_start && !is_paku){
			paku_start = false;
			
			face_a = 0;

			voiceCnt=0;
			is_paku = true;

		}

		if(is_paku){	
			// While sound is heard the mouth opens by 0.1 per frame up to 1 and closes back to 0,
			// about ten frames each way, and the cheek is held at least at 0.5.
			if (volume>0.0f){

				if(!paku_open){
					face_a = face_a + 0.1f;
					this.live2DModel.setParamFloat("PARAM_MOUTH_FORM", 0);
					this.live2DModel.setParamFloat("PARAM_MOUTH_OPEN_Y_1",face_a);
					if(face_a >= 1){
						paku_open = true;
					}
				}else{
					face_a = face_a - 0.1f;
					this.live2DModel.setParamFloat("PARAM_MOUTH_FORM", 0);
					this.live2DModel.setParamFloat("PARAM_MOUTH_OPEN_Y_1",face_a);
					if(face_a <= 0){
						paku_open = false;
					}	
				}

				float _cheek = this.live2DModel.getParamFloat("PARAM_CHEEK");
				if(_cheek < 0.5f){ 
					this.live2DModel.setParamFloat("PARAM_CHEEK", 0.5f);
				}

			}else{
				// In silence the mouth rests half open; once the voice has stopped, more than 60
				// such frames end lip sync, and voiceCnt is not reset when sound resumes, so these
				// frames add up.
				this.live2DModel.setParamFloat("PARAM_MOUTH_FORM", 0);
				this.live2DModel.setParamFloat("PARAM_MOUTH_OPEN_Y_1",0.5f);

				if(!UtilSound.isPlayVoice(_sts.charaID)){
					voiceCnt++;
					if(voiceCnt>60){
						is_paku = false;
					}
				}
			}
		}
		
		live2DModel.update();
		this.live2DModel.draw();
	}

	public void startVoice(int releaseType){

		VoicePack voicePack = lotteryVoice(releaseType);
		UtilSound.playVoiceByID(voicePack.voiceID, _sts.charaID, false);
		startTextPaku(voicePack.serif);

	}

	/// <summary>
	/// An empty serif starts lip sync without a window; a new window closes the previous one and
	/// forwards its close to OnCloseTextWindow.
	/// </summary>
	private void startTextPaku(string serif){
		if(serif != string.Empty){
			GameObject textWindowObj = TextWindow.Instantiate(textWindow, Vector3.zero, serif, motionTime);
			if(textWindowScript != null){
				textWindowScript.windowClose();
			}
			textWindowScript = textWindowObj.GetComponent<TextWindow>();
			textWindowScript.OnClose += delegate() {
				if(OnCloseTextWindow != null){
					OnCloseTextWindow();
				}
			};
		}
		
		paku_start = true;
		StartCoroutine("voiceFinish", motionTime);
	}

	/// <summary>
	/// Waits the motion length, then polls every 15 ms until the voice stops, closes the window,
	/// ends lip sync and forgets the stroked part so a later release will not replay it.
	/// </summary>
	private IEnumerator voiceFinish(float time){

		yield return new WaitForSeconds(time);

		while(UtilSound.isPlayVoice(_sts.charaID)){
			yield return new WaitForSeconds(0.015f);
		}

		if(textWindowScript != null){
			textWindowScript.windowClose();
		}

		is_paku = false;
		face_a = 0;
		hitCollider = null;
	}
	
	/// <summary>
	/// Returns false whenever stroking is disabled. A hit resets the miss counter; every 16th hit
	/// spawns a heart at the pointer, shrunk to 0.2 when the user's stroke points are 0, and every
	/// 81st sends one superNadenade request. A miss advances nadeInitCnt, which wraps to 0 once it
	/// passes 1200.
	/// </summary>
	private bool checkNade(Collider collider){
		if(!nadeEnable){
			return false;
		}
		
		bool isNade = Util.swipeTest(_camera, collider);
		if(isNade){
			nadeInitCnt = 0;

			effectCnt++;
			if(effectCnt > NADE_EFFECT_CNT){
				effectCnt = 0;

				Vector2 hitPos;
				if(Input.touchCount > 0){
					Touch touch = Input.GetTouch(0);
					hitPos = touch.position;
				}else{
					hitPos = Input.mousePosition;
				}
				
				Vector3 worldPos = _camera.ScreenToWorldPoint(hitPos);
				GameObject heartClone = GameObject.Instantiate(heartPrefab, new Vector3(worldPos.x, worldPos.y), Quaternion.identity) as GameObject;

				if(LoadDataBase<UserData>.Instance.status.nadePoint == 0){
					heartClone.transform.localScale = new Vector3(0.2f, 0.2f);
				}

				UtilSound.playVolumeSE(SEConst.SE_NADENADE);
			}
			
			nadeCnt++;
			if(nadeCnt > NADE_LOVEUP_CNT){
				nadeCnt = 0;
				
				// dbFlg is static, so only one request is in flight across all models until
				// nadeResult clears it.
				if(!dbFlg && nadeEnable){
					dbFlg = true;
					Hashtable ht = new Hashtable(){
						{"uniqueID", SceneBase.UUID},
						{"placeID", _sts.placeID},
						{"catID", _sts.catID}
					};
					SceneBase.dbAccessor.loadStart("superNadenade", "Home", ht, nadeResult, false, false);
				}
			}

			return true;
		}else{
			nadeInitCnt++;
			if(nadeInitCnt > NADE_INIT_CNT){
				nadeInitCnt = 0;
			}
		}
		return false;
	}

	/// <summary>
	/// Stores the user's new stroke points, remaining time and voice data, lets lotteryVoice force
	/// one new voice again, plays gain effects when up_value is positive and always refreshes the
	/// affection gauge.
	/// </summary>
	public void nadeResult(DBResult res){
		dbFlg = false;
		DBResult result = res.getNestResult("result");
		DBResult nadeStatus = result.getNestResult("nadeStatus");
		
		int upValue = nadeStatus.getValue<int>("up_value");
		int newNadePoint = nadeStatus.getValue<int>("nade_point");
		LoadDataBase<UserData>.Instance.status.nadePoint = newNadePoint;
		
		LoadDataBase<UserData>.Instance.status.npLeftTime = nadeStatus.getValue<int>("np_left_time");
		
		LoadDataBase<Live2dCatData>.Instance.catVoiceData = (List<object>)nadeStatus["UserVoiceData"];
		
		releaseUpdateFlg = false;
		if(upValue > 0){
			if(nadeStatus.getValue<bool>("lv_up")){
				UtilSound.playVolumeSE(SEConst.SE_CAT_GROW);
				// These calls resolve to UnityEngine.Object.Instantiate, not the static factory
				// above, because the argument lists differ.
				Instantiate(lvUpEffect, new Vector3(400,-130), Quaternion.identity);
				if(nadeStatus.getValue<bool>("voice_release")){
					Instantiate(voiceReleaseEffect, new Vector3(390,-250), Quaternion.identity);
				}
			}
			UtilSound.playVolumeSE(SEConst.SE_HEAL);
			loveUp(upValue);
		}
		
		int lvNum = nadeStatus.getValue<int>("cat_love_lv");
		int expNow = nadeStatus.getValue<int>("cat_love_exp_now");
		int expMax = nadeStatus.getValue<int>("cat_love_exp_max");
		
		setLoveStatus(lvNum, expNow, expMax);

	}

	public void loveUp(int upLove){
		LoveUp.Instantiate(loveUpText, _camera.WorldToScreenPoint(transform.position), upLove.ToString());
	
		updateNadePoint();

	}

	/// <summary>
	/// Collects voices whose release_type matches. The first match flagged new, while
	/// releaseUpdateFlg is clear, replaces the list and ends the scan, so it is chosen for certain;
	/// otherwise one match is picked uniformly, e.g. each of three at 1/3. With no data or no match
	/// it returns voice 1 and the fixed line.
	/// </summary>
	public VoicePack lotteryVoice(int releaseType){

		IList<object> catVoiceData = LoadDataBase<Live2dCatData>.Instance.catVoiceData;

		if(catVoiceData != null){
			List<int> rampVoiceID = new List<int>();
			List<string> rampVoice = new List<string>();

			for(int i=0; i < catVoiceData.Count; i++){

				DBResult res = new DBResult((IDictionary<string, object>)catVoiceData[i]);

				if(res.getValue<int>("release_type") == releaseType){

					if(res.getValue<bool>("new") && !releaseUpdateFlg){
						releaseUpdateFlg = true;
						rampVoiceID = new List<int>();
						rampVoice = new List<string>();
						rampVoiceID.Add(res.getValue<int>("voice_id"));
						rampVoice.Add(res.getValue<string>("serif"));
						break;
					}

					rampVoiceID.Add(res.getValue<int>("voice_id"));
					rampVoice.Add(res.getValue<string>("serif"));
				}
			}

			int random = UnityEngine.Random.Range(0,rampVoiceID.Count);
			int voiceID = 1;
			string serif = "リーリヤのおともだち";

			if(rampVoiceID.Count>0){
				voiceID = rampVoiceID[random];
				serif = rampVoice[random];
			}

			return new VoicePack(voiceID, serif);
		}
		return new VoicePack(1, "リーリヤのおともだち");
	}

	/// <summary>
	/// Centroid of a four-vertex polygon in vertex order: each Si is the signed area of the
	/// triangle from the origin to one edge, and (Pi + Pi+1)/3 is that triangle's centroid. For the
	/// unit square (0,0),(1,0),(1,1),(0,1), S2 = S3 = 0.5 and S1 = S4 = 0, giving (0.5, 0.5); zero
	/// total area yields non-finite coordinates.
	/// </summary>
	private Vector3 getCenterPoint(List<Vector2> pointList){
		float S1 = (pointList[0].x * pointList[1].y - pointList[1].x * pointList[0].y) / 2;
		float S2 = (pointList[1].x * pointList[2].y - pointList[2].x * pointList[1].y) / 2;
		float S3 = (pointList[2].x * pointList[3].y - pointList[3].x * pointList[2].y) / 2;
		float S4 = (pointList[3].x * pointList[0].y - pointList[0].x * pointList[3].y) / 2;
		float S = S1 + S2 + S3 + S4;	// 面積

		float X1 = (pointList[0].x + pointList[1].x) / 3;
		float X2 = (pointList[1].x + pointList[2].x) / 3;
		float X3 = (pointList[2].x + pointList[3].x) / 3;
		float X4 = (pointList[3].x + pointList[0].x) / 3;
		float Y1 = (pointList[0].y + pointList[1].y) / 3;
		float Y2 = (pointList[1].y + pointList[2].y) / 3;
		float Y3 = (pointList[2].y + pointList[3].y) / 3;
		float Y4 = (pointList[3].y + pointList[0].y) / 3;

		float x = (X1 * S1 + X2 * S2 + X3 * S3 + X4 * S4) / S;	// 重心のX座標
		float y = (Y1 * S1 + Y2 * S2 + Y3 * S3 + Y4 * S4) / S;	// 重心のY座標

		return new Vector3(x, y);
	}
		
	public void updateNadePoint(){
		nadePoint.updatePushNotification();
		nadePoint.updateLeftTime();
	}

	public void setLoveStatus(int lv, int nowVal, int maxVal){
		loveStatus.setLvNum(lv);
		loveStatus.setGauge(nowVal, maxVal);
	}
	
	/// <summary>
	/// Does nothing while a lip-sync request is still pending; the wait motion never sets
	/// motionTime, so it is fixed at 3 seconds here before startTextPaku uses it.
	/// </summary>
	public void playVoice(int voiceID, L2DMotionConst motionID, string serif = ""){

		if(!paku_start){
			UtilSound.playVoiceByID(voiceID, _sts.charaID, false);
			if(motionID == L2DMotionConst.WAIT){
				motionTime = 3;
			}
			
			startMotion(motionID);
			startTextPaku(serif);
		}
	}

	/// <summary>
	/// Recentres the drag target, then starts the motion only if its asset loaded; any motion but
	/// wait plays once, sets motioning and stores its length in whole seconds, e.g. 2500 ms gives
	/// 2.
	/// </summary>
	private void startMotion(L2DMotionConst motionID)
	{
		dragMgr.Set(0,0);

		if(mtn[(int)motionID] != null){
			switch(motionID){
			case L2DMotionConst.WAIT:
				motion = live2d.Live2DMotion.loadMotion(this.mtn[(int)motionID].bytes);
				motion.setLoop (true);
				
				this.motionManager.startMotion (this.motion, false);

			break;

			default:
				
				motioning = true;
				
				motion = live2d.Live2DMotion.loadMotion(this.mtn[(int)motionID].bytes);
				motionTime = motion.getDurationMSec() / 1000;
				motion.setLoop (false);
				
				this.motionManager.startMotion (this.motion, false);
			break;
			}
		}
	}

	/// <summary>
	/// Size types 1 to 3 pick their own list and any other value falls back to list 2, but the
	/// child named hit_ plus sizeType is activated either way, so it must exist.
	/// </summary>
	private void initCollider(){
		switch(sizeType){
		case 1:
			head = colliderList1[0];
			face = colliderList1[1];
			neck = colliderList1[2];
			breast = colliderList1[3];
			ear1 = colliderList1[4];
			ear2 = colliderList1[5];
			tail = colliderList1[6];
            abdomen = colliderList1[7];
			break;
		case 2:
			head = colliderList2[0];
			face = colliderList2[1];
			neck = colliderList2[2];
			breast = colliderList2[3];
			ear1 = colliderList2[4];
			ear2 = colliderList2[5];
			tail = colliderList2[6];
            abdomen = colliderList2[7];
			break;
		case 3:
			head = colliderList3[0];
			face = colliderList3[1];
			neck = colliderList3[2];
			breast = colliderList3[3];
			ear1 = colliderList3[4];
			ear2 = colliderList3[5];
			tail = colliderList3[6];
            abdomen = colliderList3[7];
			break;
		default:
			head = colliderList2[0];
			face = colliderList2[1];
			neck = colliderList2[2];
			breast = colliderList2[3];
			ear1 = colliderList2[4];
			ear2 = colliderList2[5];
			tail = colliderList2[6];
            abdomen = colliderList2[7];
			break;
		}
		transform.FindChild("hit_" + sizeType).gameObject.SetActive(true);
	}
	

    #region ================ レンダリング

    /// ---------------- メンバ変数 ----------------

    // 口、目の口パク設定
    private bool paku_start = false;
    private bool is_paku = false;
    private bool paku_open = false;
    private float face_a;
    #endregion

    #region------------- ボリューム関連 -------------
    private float volume;
	private int voiceCnt;
	/// <summary>
	/// Length of the current motion in whole seconds, used as text window time and as the first
	/// wait in voiceFinish.
	/// </summary>
	private int motionTime;

    #endregion
	
	/// -------- Live2D関連 --------
	private live2d.Live2DModelUnity live2DModel = null;
	private live2d.framework.L2DPhysics physics = null;
	private Matrix4x4 live2DCanvasPos = Matrix4x4.identity;
	
	private live2d.Live2DMotion motion = null;
	
	private live2d.EyeBlinkMotion eyeBlink = new live2d.EyeBlinkMotion();
	private bool tailMode;
	private int tailModeCnt;
	private float animeTail;
	
	private live2d.MotionQueueManager motionManager;
	private live2d.MotionQueueManager motionManager2;

	private float[] waveData_ = new float[1024];
	private live2d.framework.L2DTargetPoint dragMgr = new live2d.framework.L2DTargetPoint();

	private static bool dbFlg = false;
}
