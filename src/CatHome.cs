/*
 * Runs one cat on the home screen: it spawns the cat with its status, places an accessory for its
 * animation type, and each frame turns swipes into petting reactions, voices and heart effects,
 * plus random left and right hops. Petting is counted in frames by several counters that advance
 * while the swipe test hits and reset once the cat has gone more than NADE_INIT_CNT frames without
 * a hit. The Animator's bool parameters carry the cat's mood, and Update reads the current state
 * to show, hide or move the accessory and to resize the collider. Server replies come back through
 * voiceResult and nadeResult, and healing calls loveUp.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class CatHome : MonoBehaviour {

	public const float HP_INTERVAL =  300;
	public const int CLICK_CAN_CNT = 180;

	public event Action<int> OnCatSelectEvent;

	public int catID {
		get {
			return _sts.catID;
		}
	}

	public int charaID {
		get {
			return _sts.charaID;
		}
	}

	public string catName {
		get {
			return _sts.name;
		}
	}

	private CatStatus _sts;
	private Animator animator;
	private Camera _camera;
	public GameObject heartPrefab;
	public GameObject loveUpText;
	public GameObject tutorialPrefab;
	public GameObject accessoryRoot;
	private Transform pic;
	private BoxCollider collider;
	public GameObject shortCutMenu;
	public float timer = HP_INTERVAL;
	private DateTime lastTime;

	/// <summary>
	/// These thresholds are frame counts compared with the petting counters in checkNade. They are
	/// static, so every cat shares them.
	/// </summary>
	public static int NADE_EFFECT_CNT = 15;
	public static int NADE_LOVEUP_CNT = 80;
	public static int NADE_VOICE_START_CNT = 10;
	public static int NADE_VOICE_CNT = 150;
	public static int SE_CNT = 90;
	public static int NADE_INIT_CNT = 300;
	public static int GORO2_CNT = 120;
	public static int GORO3_CNT = 240;

	private bool rightFlg;

	private int nadeCnt;
	private int seCnt;
	private int effectCnt;
	private int voiceCnt;
	private int goroCnt;
	private int nadeInitCnt;

	/// <summary>
	/// dbFlg is static, so all cats share one pending nadeVoice request, and a new one goes out
	/// only after voiceResult clears it.
	/// </summary>
	private static bool dbFlg;
	private bool activeFlg;

	private HomeMain homeMain;

	public void setSts(CatStatus sts) {
		this._sts = sts;
	}

	/// <summary>
	/// Spawns the prefab at sts.pos and gives the status to the CatHome on its "picParent" child
	/// before Start, which reads _sts, can run. It also wires the "pic" animation component to the
	/// SpriteRenderer and forwards button clicks as OnCatSelectEvent with the cat ID, but only
	/// while the MENU_TO_HOME tutorial state holds.
	/// </summary>
	static public GameObject Instantiate(GameObject prefab, CatStatus sts) {
		GameObject catObj = UnityEngine.Object.Instantiate(prefab, sts.pos, Quaternion.identity) as GameObject;
		CatHome objComp = catObj.transform.FindChild("picParent").GetComponent<CatHome>();
		objComp.setSts (sts);

		//ここからエッセンス用
		Transform picObj = catObj.transform.FindDeepChild("pic");
		CatHomeAnimation picComp = picObj.GetComponent<CatHomeAnimation>();
		SpriteRenderer sRenderer = picObj.GetComponent<SpriteRenderer>();
		picComp.OnChangeSprite += (nextSprite) => {
			sRenderer.sprite = nextSprite;
		};
		// The sprite listener is subscribed before CatId is set, so the first frame pushed when
		// the sprite list loads already reaches the renderer.
		picComp.CatId = sts.catID;

		SimpleButton button = catObj.transform.FindChild ("picParent").GetComponent<SimpleButton> ();
		button.onClickEvent.AddListener (delegate {
			if (Tutorial.getState(TutorialState.MENU_TO_HOME)) {
				if (objComp.OnCatSelectEvent != null) {
					objComp.OnCatSelectEvent.Invoke (sts.catID);
				}
			}
		});
		return catObj;
	}
	void Awake() {
		_camera = Camera.main;
		pic = transform.FindChild ("pic");
		animator = pic.GetComponent<Animator> ();
		// Range with int arguments excludes the upper bound, so the speed is 0.7, 0.8, 0.9 or 1.0.
		animator.speed = (float)UnityEngine.Random.Range(7, 11) * 0.1f;
		homeMain = GameObject.Find ("homeMain").GetComponent<HomeMain>();
		collider = this.transform.GetComponent<BoxCollider> ();
	}

	void Start () {
		if (_sts.isLeft) {
			transform.localScale = new Vector3 (-transform.localScale.x, transform.localScale.y);
		}

		// Each animation type places the accessory at its own offset on the picture, with a few
		// exceptions per cat or per accessory; types 5, 7, 9–12, 14 and 15, and any unlisted type,
		// get no accessory attached.
		accessoryRoot.SetActive (false);
		switch (_sts.animeType) {
		case 1:
			switch (_sts.catID) {
			case 30:
				setAccessory (_sts.accessoryID, new Vector3 (0.08f, 0.8f));
				break;
			default :
				setAccessory (_sts.accessoryID, new Vector3 (0.02f, 0.65f));
				break;
			}
			break;
		case 2:
			setAccessory (_sts.accessoryID, new Vector3 (0.1f, 0.3f));
			break;
		case 3:
			switch (_sts.catID) {
			case 24:
				setAccessory (_sts.accessoryID, new Vector3 (0.05f, 0.48f));
				break;
			case 30:
				setAccessory (_sts.accessoryID, new Vector3 (0.12f, 0.62f));
				break;
			default :
				setAccessory (_sts.accessoryID, new Vector3 (0.02f, 0.58f));
				break;
			}
			break;
		case 4:
			setAccessory(_sts.accessoryID, new Vector3(0.02f, 1.05f));
			break;
		case 5:
			break;
		case 6:
			setAccessory(_sts.accessoryID, new Vector3(-0.2f, 0.82f));
			break;
		case 7:
			break;
		case 8:
			setAccessory(_sts.accessoryID, new Vector3(0.28f, 0.17f));
			break;
		case 9:
			break;
		case 10:
			break;
		case 11:
			break;
		case 12:
			break;
		case 13:
			if(_sts.accessoryID == 108) {
				setAccessory(_sts.accessoryID, new Vector3(0.05f, 0.24f));
			} else {
				setAccessory(_sts.accessoryID, new Vector3(0.05f, 0.16f));
			}
			break;
		case 14:
			break;
		case 15:
			break;
		case 16:
			setAccessory(_sts.accessoryID, new Vector3(0.02f, 0.92f));
			break;
		}
	}

	void Update () {
		if (checkShot()) {
		}
		checkNade();

		AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
		// While the cat is not being petted and is in the idle state, each animation type raises
		// its own Animator bool; types 1 and 2 set nothing.
		if (goroCnt == 0 && stateInfo.IsName ("Base Layer.catHome")) {
			switch (_sts.animeType) {
			case 1:
				break;
			case 2:
				break;
			case 3:
				animator.SetBool ("want", true);
				break;
			case 4:
				animator.SetBool ("want", true);
				break;
			case 5:
				animator.SetBool ("want", true);
				break;
			case 6:
				animator.SetBool ("tere", true);
				break;
			case 7:
				animator.SetBool ("accGoro1", true);
				break;
			case 8:
				animator.SetBool ("accGoro2", true);
				break;
			case 9:
				animator.SetBool ("sleep", true);
				break;
			case 10:
				animator.SetBool ("sleep", true);
				break;
			case 11:
				animator.SetBool ("attack", true);
				break;
			case 12:
				animator.SetBool ("kirakira", true);
				break;
			case 13:
				animator.SetBool ("hamuhamu", true);
				break;
			case 14:
				animator.SetBool ("pesipsi", true);
				break;
			case 15:
				animator.SetBool ("surisuri", true);
				break;
			case 16:
				animator.SetBool ("tere", true);
				break;
			}
		}
		//ランダム移動
		if (goroCnt == 0 && stateInfo.IsName ("Base Layer.catHome")) {
			// Range(0, 201) yields 201 values, so each idle frame has about a 1-in-201 chance of a
			// hop, alternating right and left; waitJump clears both direction bools 0.4 seconds
			// later.
			int random = UnityEngine.Random.Range (0, 201);
			if (random == 1) {
				if (rightFlg == false) {
					rightFlg = true;
					animator.SetBool ("right", true);
					StartCoroutine ("waitJump", 0.4f);
					animation.Play ("catRight");
				} else {
					rightFlg = false;
					animator.SetBool ("left", true);
					StartCoroutine ("waitJump", 0.4f);
					animation.Play ("catLeft");
				}
			}
		}
		//アニメーションごとの補正
		if (stateInfo.IsName ("Base Layer.catSleep")) {
			accessoryRoot.SetActive (false);
		} else {
			accessoryRoot.SetActive (true);
		}
		//アクセサリごろごろ2
		if (stateInfo.IsName ("Base Layer.catGoro2")) {
			accessoryRoot.transform.localPosition = new Vector3(0, -0.2f);
		} else if (stateInfo.IsName ("Base Layer.catGoro3")) {
			accessoryRoot.SetActive (false);
		} else {
			accessoryRoot.transform.localPosition = new Vector3(0, 0);
		}
		// In catAccGoro2 the collider is 0.6 high and centred at 0.3; in every other state it is
		// 1.1 high and centred at 0.5, so the touch area follows the pose.
		if (stateInfo.IsName ("Base Layer.catAccGoro2")) {
			Vector3 center = collider.center;
			center.y = 0.3f;
			collider.center = center;
			Vector3 size = collider.size;
			size.y = 0.6f;
			collider.size = size;
		} else {
			Vector3 center = collider.center;
			center.y = 0.5f;
			collider.center = center;
			Vector3 size = collider.size;
			size.y = 1.1f;
			collider.size = new Vector3 (size.x, size.y, size.z);
		}
	}
	IEnumerator waitJump(float time) {
		yield return new WaitForSeconds(time);
		animator.SetBool("right", false);
		animator.SetBool("left", false);
	}
	bool checkShot() {
		bool hit = Util.shotTest(_camera, gameObject.collider);
		if (hit == true) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Called every frame and returns true on a frame where the swipe test hits this cat. On a hit
	/// the petting counters advance. On a miss nadeInitCnt counts idle frames, and once it passes
	/// 300 it resets the counters, the position and the mood bools.
	/// </summary>
	bool checkNade() {
		bool hit = Util.swipeTest(_camera, gameObject.collider);
		if (hit) {
			nadeInitCnt = 0;
			int voiceID = 0;
			// An awake cat steps through glad, goro2 and goro3 as goroCnt passes 10, 120 and 240,
			// playing one home voice at each step. Because glad is checked first in the else-if
			// chain, each stage fires once and only after the stage before it is set.
			if(animator.GetBool("sleep") == false) {
				goroCnt++;
				if(goroCnt > NADE_VOICE_START_CNT && animator.GetBool("glad") == false) {
					animator.SetBool("glad", true);
					voiceID = UtilSound.playVolumeVoice(VoiceConst.VOICE_HOME, _sts.charaID);
				} else if(goroCnt > GORO2_CNT && animator.GetBool("goro2") == false) {	
					animator.SetBool("goro2", true);
					voiceID = UtilSound.playVolumeVoice(VoiceConst.VOICE_HOME, _sts.charaID);
				} else if(goroCnt > GORO3_CNT && animator.GetBool("goro3") == false) {
					animator.SetBool("goro3", true);
					voiceID = UtilSound.playVolumeVoice(VoiceConst.VOICE_HOME, _sts.charaID);
				}
			} else {
				// A sleeping cat plays a sleep voice when voiceCnt equals 10; voiceCnt wraps to 0
				// after passing 150, so this repeats every 151 petting frames.
				if(voiceCnt == NADE_VOICE_START_CNT) {
					voiceID = UtilSound.playVolumeVoice(VoiceConst.VOICE_SLEEP, _sts.charaID);
				}
			}
			voiceCnt++;
			if(voiceCnt > NADE_VOICE_CNT) {
				voiceCnt = 0;
			}
			// A voice played while no request is pending is reported with the place, cat and voice
			// IDs.
			if(voiceID != 0 && dbFlg == false) { //voiceIDが登録してあればDB通信
				dbFlg = true;
				Hashtable param = new Hashtable (){
					{"uniqueID",SceneBase.UUID},
					{"placeID",_sts.placeID},
					{"catID",_sts.catID},
					{"voiceID", voiceID},
				};
				SceneBase.dbAccessor.loadStart("nadeVoice", "Home", param, voiceResult, false, false);
			}
			effectCnt++;
			// effectCnt runs from 1 to 16, so a sleeping cat sits shifted right for values 1 to 14
			// and shifted left for 15 and 16, which makes it jiggle.
			if(animator.GetBool("sleep") == true) {
				if (effectCnt < NADE_EFFECT_CNT) {
					transform.localPosition = new Vector3 (0.015f, 0);
				} else {
					transform.localPosition = new Vector3 (-0.015f, 0);
				}
			}
			// On every 16th petting frame a heart spawns at the first touch, or at the mouse
			// position when there are no touches; it is shrunk to 0.2 while the user's nadePoint
			// is 0.
			if(effectCnt > NADE_EFFECT_CNT) {
				effectCnt = 0;
				Vector2 screenPos;
				if(Input.touchCount > 0) {
					Touch touch = Input.GetTouch(0);
					screenPos = touch.position;
				} else {
					screenPos = Input.mousePosition;
				}
				Vector3 effPos = _camera.ScreenToWorldPoint(screenPos);
				GameObject heart = Instantiate(heartPrefab, new Vector3(effPos.x, effPos.y), Quaternion.identity) as GameObject;
				//最初のときは演出変える
				if(LoadDataBase<UserData>.Instance.status.nadePoint == 0) {
					heart.transform.localScale = new Vector3 (0.2f, 0.2f);
				}
				UtilSound.playVolumeSE(SEConst.SE_NADENADE);
			}

			return true;
		} else {
			nadeInitCnt++;
			if(nadeInitCnt > NADE_INIT_CNT) {
				nadeInitCnt = 0;
				voiceCnt = 0;
				seCnt = 0;
				if(animator.GetBool("sleep") == true) {
					transform.localPosition = new Vector3(0, 0);
				}
				goroCnt = 0;
				if(animator.GetBool("glad") == true){
					animator.SetBool("glad", false);
				}
				if(animator.GetBool("goro2") == true){
					animator.SetBool("goro2", false);
				}
				if(animator.GetBool("goro3") == true){
					animator.SetBool("goro3", false);
				}
			}
		}
		return false;
	}

	public void setActiveFlg(bool active) {
		activeFlg = active;
	}

	/// <summary>
	/// Stores nade_point and np_left_time on the cached user status and shows the gain only when
	/// up_value is positive.
	/// </summary>
	public void nadeResult (DBResult res) {
		dbFlg = false;
		DBResult nadeStatus = res.getNestResult("result").getNestResult("nadeStatus");
		int upVal = nadeStatus.getValue<int>("up_value");
		int nadeVal = nadeStatus.getValue<int>("nade_point");
		LoadDataBase<UserData>.Instance.status.nadePoint = nadeVal;
		LoadDataBase<UserData>.Instance.status.npLeftTime = nadeStatus.getValue<int>("np_left_time");
		//0でなければ回復演出
		if(upVal > 0) {
			loveUp(upVal);
		}
	}

	public void loveUp(int upLove) {
		// The gain text is placed at the cat's screen position, and then HomeMain refreshes the
		// shown petting points.
		LoveUp.Instantiate(loveUpText, _camera.WorldToScreenPoint(transform.position), upLove.ToString());
		homeMain.updateNadePoint();
	}

	public void setAccessory(int accessoryID, Vector3 accessoryPos) {
		Transform picObj = this.transform.FindChild("pic");
		Transform parentObj = this.transform.FindChild("pic/accessoryRoot");
		attachAccessory (accessoryID, accessoryPos, parentObj, picObj, 0.8f);
	}

	/// <summary>
	/// The sprite arrives through a callback, and the new object copies the picture's layer and
	/// sorting layer. Its sorting order is the parent's y times -10 plus 1; for example, y = 2
	/// gives -19, so cats placed lower on screen draw in front.
	/// </summary>
	void attachAccessory(int accessoryID, Vector3 pos, Transform parent, Transform pic, float scale = 1) {
		Util.getAccessorySprite(accessoryID, (sprite) => {
			GameObject accessory = new GameObject ("accessory_" + accessoryID);
			SpriteRenderer accSpriteRenderer = accessory.AddComponent<SpriteRenderer> ();
			accSpriteRenderer.sprite = sprite;
			accessory.transform.parent = parent.transform;
			accessory.AddComponent<AccessorySortOrder> ();
			accessory.transform.localPosition = pos;
			accessory.transform.localScale = new Vector3 (scale, scale);
			accessory.gameObject.layer = pic.gameObject.layer;
			accessory.transform.renderer.sortingLayerName = pic.transform.renderer.sortingLayerName;
			accSpriteRenderer.sortingOrder = (int)(base.transform.parent.position.y * -10) + 1;
		}, "m");
	}

	/// <summary>
	/// Only clears the shared pending flag and logs the voice and character IDs sent back.
	/// </summary>
	public void voiceResult(DBResult res) {
		dbFlg = false;
		DBResult voiceStatus = res.getNestResult("result");
		int voiceID = voiceStatus.getValue<int>("voice_id");
		int charaID = voiceStatus.getValue<int>("chara_id");
		Debug.Log ("voiceID:" + voiceID + " charaID:" + charaID);
	}
}
