/*
 * Runs one step of a guided tutorial. The static Instantiate clones a prefab and calls
 * setTutorialState, which clears the step's in-memory done flag and starts checkUnique.
 * checkUnique waits until no other step is showing and the step with the previous enum value is
 * done, then init shows a dialog, narrows accepted input to one collider name through Util, and
 * places an arrow or finger hint. Update then polls Util's shot or swipe test according to the
 * control mode, and a wait coroutine calls finish, which records completion, runs the close
 * callback and destroys the objects. The static viewingFlg, _tutorialSts and tutorialFlg are
 * shared by every instance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour {
	/// <summary>
	/// The step this instance drives; finish resets it to NONE after marking it done.
	/// </summary>
	private TutorialState tutorialState = TutorialState.NONE;
	/// <summary>
	/// Frames to skip in TUTORIAL_SHOT_NO_OTHER mode before shots are tested; the counter must
	/// exceed it, so with 32 the first test runs on the 33rd frame after init.
	/// </summary>
	private const int HIT_ENABLE_CNT = 32;	//私的にこのくらいで受け付けるのがいいのよね...
	private const float FORCE_FINISH_TIME = 10f;
	public GameObject fingerSwipePrefab = null;
	public GameObject arrowPrefab = null;
	public GameObject noAutoArrowPrefab = null;
	public GameObject dialogPrefab = null;
	
	
	GameObject pic = null;
	GameObject root = null;
	/// <summary>
	/// A swipe completes the step only when more than this many swipe frames succeed, so the
	/// default 30 needs 31; the NADENADE step replaces it with SimpleModel.NADE_LOVEUP_CNT + 20.
	/// </summary>
	int swipeCntMax = 30;
	
	/// <summary>
	/// Shared across instances: set by checkUnique just before init and cleared as the last act of
	/// finish, so waiting instances stay in checkUnique's first loop while it is true.
	/// </summary>
	public static bool viewingFlg = false;
	/// <summary>
	/// チュートリアルの実行状態
	/// </summary>
	public static List<bool> tutorialFlg;
	
	
	/// <summary>
	/// Update does nothing until init sets this, so input made while checkUnique is still waiting
	/// is never counted.
	/// </summary>
	bool start = false;
	bool orderFlg;
	/// <summary>
	/// ヒット受付
	/// </summary>
	int hitEnableCnt = 0;
	/// <summary>
	/// スワイプ回数
	/// </summary>
	int swipeCnt = 0;
	
	/// <summary>
	/// Called at most once, from finish, and cleared right after.
	/// </summary>
	VoidCallback closeCallback;
	/// <summary>
	/// Optional hook run at the end of init, after the dialog, the enabled collider name and the
	/// hint are in place.
	/// </summary>
	VoidCallback startFunc;
	/// <summary>
	/// Selects which input test Update runs, and TUTORIAL_NO_DELETE makes finish keep this object
	/// and its hints.
	/// </summary>
	TutorialCtrlState ctrl;
	
	/// <summary>
	/// Hint objects made by init; some are parented to other UI objects, and finish destroys both
	/// unless ctrl is TUTORIAL_NO_DELETE.
	/// </summary>
	GameObject finger = null;
	GameObject arrow = null;
	
	
	/// <summary>
	/// Latched true by Update once Util's recorded shot name contains the enabled name; a shot
	/// match also sets swipeColiderCheck. waitShot and waitSwipe block on these.
	/// </summary>
	bool shotColiderCheck = false;
	bool swipeColiderCheck = false;

	/// <summary>
	/// Set only inside waitShot after the collider check passes; until then Update may start more
	/// waitShot coroutines.
	/// </summary>
	bool shotFlg = false;
	bool swipeFlg = false;
	bool swipeBeforeFlg = false;
	bool shotNoOtherFlg = false;
	/// <summary>
	/// Makes finish's body run once even when several wait coroutines reach it.
	/// </summary>
	bool finishFlg = false;
	
	/// <summary>
	/// The step that most recently began showing; read through tutorialSts.
	/// </summary>
	private static TutorialState _tutorialSts = TutorialState.NONE;
	/// <summary>
	/// Persisted key built from the enum's integer value, so a step whose value is 3 uses
	/// "tutorial_3".
	/// </summary>
	public static string getPlayerPrefsString(TutorialState state) {
		return "tutorial_"+(int)state;
	}
	/// <summary>
	/// A fixed key that does not depend on any TutorialState.
	/// </summary>
	public static string getOpeningBattlePlayerPrefs() {
		return "tutorial_opBattle";
	}

	/// <summary>
	/// Reports NONE whenever no step is showing, so callers only ever see the active step.
	/// </summary>
	public static TutorialState tutorialSts {
		get {
			if(viewingFlg == false) {
				return TutorialState.NONE;
			}
			return _tutorialSts;
		}
	}
	
	/// <summary>
	/// Expects tutorialFlg to exist; Instantiate calls flgInit first. Clearing the flag lets a step
	/// run again in the same session, and checkUnique is started by name so it can wait across
	/// frames.
	/// </summary>
	public void setTutorialState(TutorialState state, VoidCallback callback, TutorialCtrlState ctrlState, VoidCallback start, bool order) {
		tutorialState = state;
		closeCallback = callback;
		ctrl = ctrlState;
		startFunc = start;
		orderFlg = order;

		
		tutorialFlg[(int)tutorialState] = false;
		StartCoroutine("checkUnique");
	}
	
	/// <summary>
	/// Object.Instantiate runs the clone's Awake before this returns, so it is already under
	/// "Panel" and hidden when setTutorialState starts the wait. The prefab must carry a Tutorial
	/// component.
	/// </summary>
	public static GameObject Instantiate(GameObject prefab, TutorialState state, VoidCallback callback, TutorialCtrlState ctrlState = TutorialCtrlState.TUTORIAL_SHOT, VoidCallback start = null, bool order = true) {
		GameObject go = Object.Instantiate(prefab) as GameObject;
		flgInit();
		
		Tutorial tutorial = go.transform.gameObject.GetComponent<Tutorial>();
		tutorial.setTutorialState(state, callback, ctrlState, start, order);
		
		return go;
	}
	/// <summary>
	/// True if the stored int for the step is 1 or the step finished earlier this session; the log
	/// calls run on every check, which includes every frame checkUnique waits on the previous step.
	/// </summary>
	public static bool getState(TutorialState state) {
		Debug.Log("getState:"+state);
		flgInit();
		if(PlayerPrefs.GetInt(getPlayerPrefsString(state), 0) == 1 || tutorialFlg[(int)state] == true) {
			Debug.Log("getState: "+state+":true");
			return true;
		}
		Debug.Log("getState: "+state+":false");
		return false;
	}
	/// <summary>
	/// チュートリアルのから場合はチュートリアルを出したいのでtrue
	/// </summary>
	/// <param name="state"></param>
	/// <returns></returns>
	public static bool getEnable(TutorialState state) {
		// Not a plain negation of getState: it needs the stored int to be 0 and the session flag
		// false. A stored value of 2 with the flag false makes both getState and getEnable return
		// false.
		Debug.Log("getEnable:"+state);
		flgInit();
		if(PlayerPrefs.GetInt(getPlayerPrefsString(state), 0) == 0 && tutorialFlg[(int)state] == false) {
			Debug.Log("getEnable: "+state+":true");
			return true;
		}
		Debug.Log("getEnable: "+state+":false");
		return false;
	}

	/// <summary>
	/// Reparents under the object named "Panel" at unit scale and hides the "root" child until init
	/// shows it.
	/// </summary>
	void Awake() {
		transform.parent = GameObject.Find("Panel").transform;
		transform.localScale = new Vector3(1f, 1f, 1f);
		
		root = transform.FindChild("root").gameObject;
		root.SetActive(false);
	}
	/// <summary>
	/// The first loop serialises steps; the second, for enum values above 1, waits on the value
	/// just below, so value 5 waits until getState(4) is true. Values 0 and 1 skip the second wait.
	/// viewingFlg is claimed before init so other instances keep waiting.
	/// </summary>
	IEnumerator checkUnique() {
		while(viewingFlg == true) {
			yield return null;
		}
		
		while( (int)tutorialState > 1 && getState((TutorialState) ((int)tutorialState - 1) ) == false) {
			yield return null;
		}
		
		viewingFlg = true;
		_tutorialSts = tutorialState;
		
		init ();
	}
	
	void init() {
		root.SetActive(true);
		
		// Left at zero if "catHome(Clone)" is not found, so the hint then goes at the screen
		// projection of the world origin.
		Vector3 pos = Vector3.zero;
		Vector3 screenPos = Vector3.zero;
		Vector3 position = Vector3.zero;

		GameObject target = null;
		arrow = null;
		finger = null;

		// Each case sets the one collider name Util should accept, shows an OK dialog whose
		// callback does nothing, and usually places one hint. A state with no case shows nothing,
		// but input handling still starts below.
		switch(tutorialState)	{
		case TutorialState.TUTORIAL_START:
			Util.setEnableColiderName("Button_ok");
			
			DialogPopup.popup(dialogPrefab, "おうちににゃんこを呼ぶのにゃ！", "はじまりはじまり", () => {
			}, null, DialogPopup.Type.OK );
			break;
		case TutorialState.FOOD_START:
			Util.setEnableColiderName("buttonSprite");
			
			DialogPopup.popup(dialogPrefab, "まずはごはんを置いてみるのにゃ！\nメニューを押すのにゃ！", "ごはん", () => {
			}, null, DialogPopup.Type.OK);
			// Made in world space with no parent, unlike the menu cases, which parent the arrow to
			// the menu window so it follows that window and is destroyed with it.
			arrow = Object.Instantiate(arrowPrefab, new Vector3(330f, -680f), Quaternion.identity) as GameObject;
			break;
		case TutorialState.MENU_TO_PUT_FOOD:
			Util.setEnableColiderName("buttonLayoutChange");
			
			DialogPopup.popup(dialogPrefab, "メニュー内の\nアクセ背景ボタンを押すのにゃ！", "ごはん", () => {
			}, null, DialogPopup.Type.OK);

			target = GameObject.Find("menuWindow(Clone)");
			if(target != null) {
				arrow = Object.Instantiate(arrowPrefab, new Vector3(160f, -248f), Quaternion.identity) as GameObject;
				arrow.transform.SetParent(target.transform);
			}
			break;
		case TutorialState.SELECT_FOOD:
			Util.setEnableColiderName("accessoryScrollItemFood001");
			
			DialogPopup.popup(dialogPrefab, "にゃんこは「かつおぶし」が\n大好きにゃ！\n\n普通の「かつおぶし」は\nいくつでも使えるのにゃ", "ごはん", () => {
			}, null, DialogPopup.Type.OK);
			
			target = GameObject.Find("accessoryScrollItemFood001");
			if(target != null) {
				// SetParent comes first so the localPosition set after it is an offset from the
				// list item.
				arrow = Object.Instantiate(arrowPrefab, new Vector3(0f, 0f), new Quaternion(0f, 0f, 180f, 1f)) as GameObject;
				arrow.transform.SetParent(target.transform);
				arrow.transform.localPosition = new Vector3(200f, -15f);
			}
			break;
		case TutorialState.PUT_FOOD:
			Util.setEnableColiderName("homeFoodSpot(Clone)");
			
			DialogPopup.popup(dialogPrefab, "かつおぶしをえさ置き場に\n置くのにゃ！", "ごはん", () => {
			}, null, DialogPopup.Type.OK);
			
			
			arrow = Object.Instantiate(arrowPrefab, new Vector3(270f, -565f), new Quaternion(0f, 0f, 180f, 1f)) as GameObject;
			break;
		case TutorialState.PUT_FOOD_FINISH:
			Util.setEnableColiderName("buttonSprite");
			
			DialogPopup.popup(dialogPrefab, "置けたにゃ！\nこの流れでアクセサリも置くにゃ！\nまずアクセサリを買いにいくのにゃ！", "アクセサリ", () => {
			}, null, DialogPopup.Type.OK);
			
			arrow = Object.Instantiate(arrowPrefab, new Vector3(330f, -680f), Quaternion.identity) as GameObject;
			break;
		case TutorialState.MENU_TO_BUY_ACCESSORY:
			Util.setEnableColiderName("buttonShop");			
			DialogPopup.popup(dialogPrefab, "メニュー内の\nかいものボタンを押すのにゃ！", "アクセサリ", () => {
			}, null, DialogPopup.Type.OK);

			target = GameObject.Find("menuWindow(Clone)");
			if(target != null) {
				arrow = Object.Instantiate(arrowPrefab, new Vector3(290f, -248f), Quaternion.identity) as GameObject;
				arrow.transform.SetParent(target.transform);
			}
			break;
		case TutorialState.SELECT_BUY_ACCESSORY:
			Util.setEnableColiderName("ShopScrollAccessory001");
			
			DialogPopup.popup(dialogPrefab, "「リボン」を買うのにゃ！", "アクセサリ", () => {
			}, null, DialogPopup.Type.OK);
			
			target = GameObject.Find("ShopScrollAccessory001");
			if(target != null) {
				arrow = Object.Instantiate(arrowPrefab, new Vector3(0f, 0f), new Quaternion(0f, 0f, 180f, 1f)) as GameObject;
				arrow.transform.SetParent(target.transform);
				arrow.transform.localPosition = new Vector3(200f, -15f);
			}
			break;
		// The confirm steps show no dialog, only the enabled button name and an arrow on the
		// confirm dialog.
		case TutorialState.BUY_COMFIRM_ACCESSORY:
			Util.setEnableColiderName("buttonYes");
			
			target = GameObject.Find("shopConfirmDialog(Clone)");
			if(target != null) {
				arrow = Object.Instantiate(arrowPrefab, new Vector3(0f, 0f), Quaternion.identity) as GameObject;
				arrow.transform.SetParent(target.transform);
				arrow.transform.localPosition = new Vector3(-10f, -170f);
			}
			break;
		case TutorialState.BUY_ACCESSORY_FINISH:
			Util.setEnableColiderName("buttonSprite");
			
			DialogPopup.popup(dialogPrefab, "買えたにゃ！\nアクセサリも置いてみるのにゃ！", "アクセサリ", () => {
			}, null, DialogPopup.Type.OK);
			
			
			arrow = Object.Instantiate(arrowPrefab, new Vector3(330f, -680f), Quaternion.identity) as GameObject;
			break;
		case TutorialState.MENU_TO_PUT_ACCESSORY:
			Util.setEnableColiderName("buttonLayoutChange");
			
			DialogPopup.popup(dialogPrefab, "メニュー内のアクセ背景ボタンを押すのにゃ！", "アクセサリ", () => {
			}, null, DialogPopup.Type.OK);
			
			target = GameObject.Find("menuWindow(Clone)");
			if(target != null) {
				arrow = Object.Instantiate(arrowPrefab, new Vector3(160f, -248f), Quaternion.identity) as GameObject;
				arrow.transform.SetParent(target.transform);
			}
			break;
		case TutorialState.SELECT_PUT_ACCESSORY:
			Util.setEnableColiderName("accessoryScrollItemAccessory001");			
			DialogPopup.popup(dialogPrefab, "「アクセサリ」によって\n遊びに来るにゃんこが変わるにゃ！", "アクセサリ", () => {
			}, null, DialogPopup.Type.OK);
			
			target = GameObject.Find("accessoryScrollItemAccessory001");
			if(target != null) {
				arrow = Object.Instantiate(arrowPrefab, new Vector3(0f, 0f), new Quaternion(0f, 0f, 180f, 1f)) as GameObject;
				arrow.transform.SetParent(target.transform);
				arrow.transform.localPosition = new Vector3(200f, -15f);
			}
			break;
		case TutorialState.PUT_ACCESSORY:
			Util.setEnableColiderName("smallAccessorySpot(Clone)");			
			DialogPopup.popup(dialogPrefab, "アクセサリを\n好きな場所に置くのにゃ！", "アクセサリ", () => {
			}, null, DialogPopup.Type.OK);
			
			
			arrow = Object.Instantiate(arrowPrefab, new Vector3(230f, -380f), Quaternion.identity) as GameObject;
			break;
		case TutorialState.CAME_CAT:
			Util.setEnableColiderName("Button_ok");
			
			DialogPopup.popup(dialogPrefab, "こうしてアクセサリとかつおぶしを\n置いておくとにゃんこが来るのにゃ！", "にゃんこを呼ぶ", () => {
			}, null, DialogPopup.Type.OK);
			break;
		case TutorialState.NADE_START:
			Util.setEnableColiderName("picParent");
			
			DialogPopup.popup(dialogPrefab, "この娘はリーリヤちゃんなのにゃ！\nなでなでしてあげるのにゃ！", "なでなで", () => {
			}, null, DialogPopup.Type.OK);
			
			//指
			target = GameObject.Find("catHome(Clone)");
			if(target != null) {
				pos = target.transform.position;
			}
			// Projects the cat's world position to the screen with the main camera and back into
			// NGUI world space, so the finger sits over the cat in the UI layer.
			screenPos = Camera.main.WorldToScreenPoint(pos);
			position = SceneBase.NGUICamera.ScreenToWorldPoint(screenPos);
			finger = Object.Instantiate(fingerSwipePrefab, new Vector3(position.x, position.y), Quaternion.identity) as GameObject;
			finger.transform.SetParent(SceneBase.NGUIPanel.transform);
			// SetParent keeps world scale by default, so local scale is reset to 1 after
			// parenting.
			finger.transform.localScale = new Vector3(1f, 1f);
			break;
		case TutorialState.DRESSUP_START:
			Util.setEnableColiderName("buttonSprite");			
			
			DialogPopup.popup(dialogPrefab, "なでなでするとにゃんこは\nごろごろするにゃあ♪\n\n次は「きせかえ」してみるにゃ\nまず衣装を買いに行くにゃ！", "衣装", () => {
			}, null, DialogPopup.Type.OK);
			
			
			arrow = Object.Instantiate(arrowPrefab, new Vector3(330f, -680f), Quaternion.identity) as GameObject;
			break;
		case TutorialState.MENU_TO_BUY_DRESS:
			Util.setEnableColiderName("buttonShop");
			
			DialogPopup.popup(dialogPrefab, "メニュー内の\nかいものボタンを押すのにゃ！", "衣装", () => {
			}, null, DialogPopup.Type.OK);

			target = GameObject.Find("menuWindow(Clone)");
			if(target != null) {
				arrow = Object.Instantiate(arrowPrefab, new Vector3(290f, -248f), Quaternion.identity) as GameObject;
				arrow.transform.SetParent(target.transform);
			}
			break;
		case TutorialState.SELECT_BUY_DRESS:
			Util.setEnableColiderName("ShopScrollDress001");			
			DialogPopup.popup(dialogPrefab, "「いつもの服」を買うのにゃ！\nこの衣装は特別に無料なのにゃ！", "衣装", () => {
			}, null, DialogPopup.Type.OK);
			
			target = GameObject.Find("ShopScrollDress001");
			if(target != null) {
				arrow = Object.Instantiate(arrowPrefab, new Vector3(0f, 0f), new Quaternion(0f, 0f, 180f, 1f)) as GameObject;
				arrow.transform.SetParent(target.transform);
				arrow.transform.localPosition = new Vector3(200f, -15f);
			}
			break;
		case TutorialState.BUY_COMFIRM_DRESS:
			Util.setEnableColiderName("buttonYes");
			
			target = GameObject.Find("itemConfirmDialog(Clone)");
			if(target != null) {
				arrow = Object.Instantiate(arrowPrefab, new Vector3(0f, 0f), Quaternion.identity) as GameObject;
				arrow.transform.SetParent(target.transform);
				arrow.transform.localPosition = new Vector3(-10f, -170f);
			}
			break;
		case TutorialState.BUY_DRESS_FINISH:
			Util.setEnableColiderName("buttonSprite");
			
			DialogPopup.popup(dialogPrefab, "買えたにゃ！\nさっそく衣装を着てもらうにゃ！", "衣装", () => {
			}, null, DialogPopup.Type.OK);
			
			arrow = Object.Instantiate(arrowPrefab, new Vector3(330f, -680f), Quaternion.identity) as GameObject;
			break;
		case TutorialState.MENU_TO_DRESSUP:
			Util.setEnableColiderName("buttonDress");			
			DialogPopup.popup(dialogPrefab, "メニュー内の\nきせかえボタンを押すのにゃ！", "衣装", () => {
			}, null, DialogPopup.Type.OK);
			
			target = GameObject.Find("menuWindow(Clone)");
			if(target != null) {
				arrow = Object.Instantiate(arrowPrefab, new Vector3(160f, -370f), Quaternion.identity) as GameObject;
				arrow.transform.SetParent(target.transform);
			}
			break;
		case TutorialState.SELECT_DRESSUP_CAT:			
			Util.setEnableColiderName("homeSelectCursor(Clone)");			
			DialogPopup.popup(dialogPrefab, "リーリヤちゃんをタップするにゃ！", "衣装", () => {
			}, null, DialogPopup.Type.OK);
			
			target = GameObject.Find("catHome(Clone)");
			if(target != null) {
				pos = target.transform.position;
			}
			screenPos = Camera.main.WorldToScreenPoint(pos);
			position = SceneBase.NGUICamera.ScreenToWorldPoint(screenPos);
			arrow = Object.Instantiate(noAutoArrowPrefab, new Vector3(position.x, position.y), Quaternion.identity) as GameObject;
			arrow.transform.SetParent(SceneBase.NGUIPanel.transform);
			pos = arrow.transform.localPosition;
			arrow.transform.localScale = new Vector3(1f, 1f);
			// Shifts the arrow 60 left and 50 up in panel-local units from the projected cat
			// position, read back after parenting.
			arrow.transform.localPosition = new Vector3(pos.x - 60f, pos.y + 50f, 0f);
			break;
		case TutorialState.SELECT_USE_DRESS:
			Util.setEnableColiderName("ScrollDress001");			
			DialogPopup.popup(dialogPrefab, "「いつもの服」を選ぶにゃ！", "衣装", () => {
			}, null, DialogPopup.Type.OK);
			target = GameObject.Find("ScrollDress001");
			if(target != null) {
				arrow = Object.Instantiate(arrowPrefab, new Vector3(0f, 0f), new Quaternion(0f, 0f, 180f, 1f)) as GameObject;
				arrow.transform.SetParent(target.transform);
				arrow.transform.localPosition = new Vector3(200f, -15f);
			}
			break;
		case TutorialState.USE_DRESS_CONFIRM:
			Util.setEnableColiderName("buttonYes");
			
			target = GameObject.Find("confirmDressDialog(Clone)");
			if(target != null) {
				arrow = Object.Instantiate(arrowPrefab, new Vector3(0f, 0f), Quaternion.identity) as GameObject;
				arrow.transform.SetParent(target.transform);
				arrow.transform.localPosition = new Vector3(-10f, -170f);
			}
			break;
		case TutorialState.SUPER_NADENADE_START:
			Util.setEnableColiderName("Button_ok");
			
			DialogPopup.popup(dialogPrefab, "にゃんと！\nスーパーなでなでなのにゃ！\nきせかえするとできるにゃ♪", "スーパーなでなで", () => {
			}, null, DialogPopup.Type.OK);
			break;
		case TutorialState.NADE_POINT:
			Util.setEnableColiderName("Button_ok");
			
			DialogPopup.popup(dialogPrefab, "これはなでポイントにゃ\nなでなですると\nポイントを消費して\nなつきがあがるにゃ", "スーパーなでなで", () => {
			}, null, DialogPopup.Type.OK);
			
			arrow = Object.Instantiate(arrowPrefab, new Vector3(420f, -30f), new Quaternion(0f, 0f, 180f, 1f)) as GameObject;
			break;
		case TutorialState.NADENADE:
			// Because Update needs swipeCnt to exceed swipeCntMax, this step needs NADE_LOVEUP_CNT
			// + 21 successful swipe frames.
			swipeCntMax = SimpleModel.NADE_LOVEUP_CNT + 20;
			Util.setEnableColiderName("hitHead");
			
			DialogPopup.popup(dialogPrefab, "さあ頭をなでなでしてみるにゃ", "スーパーなでなで", () => {
			}, null, DialogPopup.Type.OK);
			
			// Placed at a fixed world point rather than one derived from a target.
			finger = Object.Instantiate(fingerSwipePrefab, new Vector3(0f, 0.3f), Quaternion.identity) as GameObject;
			finger.transform.SetParent(SceneBase.NGUIPanel.transform);
			finger.transform.localScale = new Vector3(1f, 1f);
			break;
		case TutorialState.LOVE_LV_UP:
			Util.setEnableColiderName("Button_ok");
			
			DialogPopup.popup(dialogPrefab, "なつきレベルがあがったのにゃ♪\nレベルがあがると新しいボイスを\n話してくれるのにゃ♪", "スーパーなでなで", () => {
			}, null, DialogPopup.Type.OK);
			break;
		case TutorialState.NADE_POINT_HEAL:
			Util.setEnableColiderName("Button_ok");
			
			DialogPopup.popup(dialogPrefab, "減ったなでポイントは\n５分ごとに回復するのにゃ♪", "スーパーなでなで", () => {
			}, null, DialogPopup.Type.OK);
			break;
		case TutorialState.CAN_HEAL:
			Util.setEnableColiderName("Button_ok");
			
			DialogPopup.popup(dialogPrefab, "減ったなでポイントは\n猫缶でも回復できるにゃ\n\n画面上部の「＋」を\nタップで使えるにゃあ", "スーパーなでなで", () => {
			}, null, DialogPopup.Type.OK);
			break;
		case TutorialState.SUPER_NADENADE_FINISH:
			Util.setEnableColiderName("buttonSprite");
			
			DialogPopup.popup(dialogPrefab, "最後におうちに戻って\nリーリヤちゃんを\n「家猫」にするのにゃ♪", "スーパーなでなで", () => {
			}, null, DialogPopup.Type.OK);
			
			arrow = Object.Instantiate(arrowPrefab, new Vector3(330f, -680f), Quaternion.identity) as GameObject;
			break;
		case TutorialState.MENU_TO_HOME:
			Util.setEnableColiderName("buttonHome");
			
			DialogPopup.popup(dialogPrefab, "メニュー内の\nホームボタンを押すのにゃ！", "家猫", () => {
			}, null, DialogPopup.Type.OK);
		
			arrow = Object.Instantiate(arrowPrefab, new Vector3(280f, -370f), Quaternion.identity) as GameObject;
			arrow.transform.SetParent(GameObject.Find("menuWindow(Clone)").transform);
			break;
		case TutorialState.HOMECAT_START:
			Util.setEnableColiderName("picParent");
			
			DialogPopup.popup(dialogPrefab, "リーリヤちゃんをタップするにゃ！", "家猫", () => {
			}, null, DialogPopup.Type.OK);
			
			target = GameObject.Find("catHome(Clone)");
			if(target != null) {
				pos = target.transform.position;
			}
			screenPos = Camera.main.WorldToScreenPoint(pos);
			position = SceneBase.NGUICamera.ScreenToWorldPoint(screenPos);
			arrow = Object.Instantiate(noAutoArrowPrefab, new Vector3(position.x, position.y), Quaternion.identity) as GameObject;
			arrow.transform.SetParent(SceneBase.NGUIPanel.transform);
			pos = arrow.transform.localPosition;
			arrow.transform.localScale = new Vector3(1f, 1f);
			arrow.transform.localPosition = new Vector3(pos.x - 60f, pos.y + 50f, 0f);
			
			break;
		case TutorialState.HOMECAT_SELECT_BUTTON:
			Util.setEnableColiderName("buttonHouseCat");
			
			DialogPopup.popup(dialogPrefab, "家猫ボタンを押すにゃ！", "家猫", () => {
			}, null, DialogPopup.Type.OK);
			
			target = GameObject.Find("buttonHouseCat");
			if(target != null) {
				arrow = Object.Instantiate(arrowPrefab, new Vector3(0f, 0f), Quaternion.identity) as GameObject;
				arrow.transform.SetParent(target.transform);
				arrow.transform.localScale = new Vector3(1f, 1f);
				// The offset is computed from the button's own local position, not from zero.
				arrow.transform.localPosition = new Vector3(target.transform.localPosition.x - 220f, target.transform.localPosition.y - 15f);
			}
			break;
		case TutorialState.HOMECAT_FINISH:
			Util.setEnableColiderName("buttonYes");
			
			target = GameObject.Find("liliyaAnnounceDialog(Clone)");
			if(target != null) {
				arrow = Object.Instantiate(arrowPrefab, new Vector3(0f, 0f), Quaternion.identity) as GameObject;
				arrow.transform.SetParent(target.transform);
				arrow.transform.localScale = new Vector3(1f, 1f);
				arrow.transform.localPosition = new Vector3(-88f, -138f);
			}
			break;
		case TutorialState.TUTORIAL_FINISH:
			Util.setEnableColiderName("Button_ok");
			
			string msg = "これでリーリヤはあなたの\n家猫にゃあ♪\nおともだちをいっぱい\n呼んであげてほしいにゃ";
			DialogPopup.popup(dialogPrefab, msg, "準備完了！", () => {
			}, null, DialogPopup.Type.OK);
			break;
		}
		

		// Runs whatever the caller passed, after this step's UI is set up.
		if(startFunc != null) {
			startFunc();
		}

		// Clears the latched checks and Util's recorded hit name after the enabled name is set, so
		// a name recorded before this step cannot satisfy it; hits stay disabled except during
		// Update's test windows.
		start = true;
		shotFlg = false;
		swipeFlg = false;
		swipeBeforeFlg = false;
		shotColiderCheck = false;
		Util.resetHitColiderName();
		Util.setHitEnable(false);
		shotColiderCheck = false;
		swipeColiderCheck = false;
	}
	
	void Update() {
		if(start == true) {
			Debug.Log("+++++++++++++++++++++++++++++++++++++++++++++;"+Util.shotColiderName+";"+Util.enableColiderName);

			// A substring test, so any recorded name containing the enabled name counts, such as
			// "homeFoodSpot(Clone)" for any name that contains it. The empty-name guard keeps an
			// empty enabled name from matching. A swipe or tap match sets only swipeColiderCheck.
			if(Util.enableColiderName != string.Empty && Util.shotColiderName.IndexOf(Util.enableColiderName) != -1) {
				shotColiderCheck = true;
				swipeColiderCheck = true;
			}
			if(Util.enableColiderName != string.Empty && Util.swipeColiderName.IndexOf(Util.enableColiderName) != -1) {
				swipeColiderCheck = true;
			}
			if(Util.enableColiderName != string.Empty && Util.tapColiderName.IndexOf(Util.enableColiderName) != -1) {
				swipeColiderCheck = true;
			}

			bool isCatch = false;
			// Control modes not listed here start no wait coroutine from Update, so such a step
			// finishes only through another call such as waitFinish.
			switch(ctrl) {
			case TutorialCtrlState.TUTORIAL_SHOT:
				// Hits are enabled only around the test and disabled again, so Util.hitEnable
				// stays false between frames. Each frame the test passes before shotFlg is set
				// starts another waitShot.
				if(shotFlg == false) {
					Util.setHitEnable(true);
					bool shotRes = Util.shotTest(null, null, 0);
					Util.setHitEnable(false);
					if(shotRes == true) {
						StartCoroutine("waitShot");
					}
				}
				break;
			case TutorialCtrlState.TUTORIAL_SWIPE:
				// The swipe test runs every frame, even after swipeFlg is set; only counting
				// stops.
				Util.setHitEnable(true);
				bool swipeRes = Util.swipeTest(null, null, 0);
				Debug.Log("+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++swipeRes:"+swipeRes);
				Util.setHitEnable(false);
				
				if(swipeFlg == false)
				{
					if(swipeRes == true) {
						swipeCnt ++;
						// With the default max of 30, the 31st successful frame starts waitSwipe,
						// resets the count, and sets swipeFlg so no further coroutine starts.
						if(swipeCnt > swipeCntMax) {
							swipeCnt = 0;
							swipeFlg = true;
							StartCoroutine("waitSwipe");
						}
					}
				}
				break;
			case TutorialCtrlState.TUTORIAL_SHOT_NO_OTHER:

				// This mode ignores the collider checks: after the warm-up frames, the first shot
				// that passes shotTest finishes the step, and shotNoOtherFlg keeps it to one
				// coroutine.
				if(shotNoOtherFlg == false) {
					hitEnableCnt++;
					if(hitEnableCnt > HIT_ENABLE_CNT) {
						Util.setHitEnable(true);
						isCatch = Util.shotTest(null, null, 0);
						Util.setHitEnable(false);

						if(isCatch == true) {
							shotNoOtherFlg = true;
							StartCoroutine("waitShotNoOther");
						}
					}
				}

				break;
			}
		}
		Debug.Log("hitEnable:"+Util.hitEnable);

		Debug.Log("+++++++++++++++++++++++++++++++++++++++++++++++++++++swipeColiderCheck:"+swipeColiderCheck);
	}
	/// <summary>
	/// shotFlg is set only after the enabled collider has been hit, so a shot elsewhere starts this
	/// coroutine, which then waits; extra copies end harmlessly because finish runs its body once.
	/// </summary>
	public IEnumerator waitShot() {
		Debug.Log("++++++++++++++++++++++++++++++++++++++++++++++++++++;waitShot");
		//要求されたcolider名がスワイプされるまで待つ
		while(shotColiderCheck == false) {
			yield return null;
		}
		shotFlg = true;

		finish();
	}
	/// <summary>
	/// After a fixed 2 s pause it waits for swipeColiderCheck, which a shot, swipe or tap on the
	/// enabled collider may already have latched at any time since init.
	/// </summary>
	public IEnumerator waitSwipe() {
		Debug.Log("++++++++++++++++++++++++++++++++++++++++++++++++++++;waitSwipe");
		yield return new WaitForSeconds(2.0f);
		//要求されたcolider名がスワイプされるまで待つ
		while(swipeColiderCheck == false) {
			yield return null;
		}

		finish();
	}
	/// <summary>
	/// Delays finish by 0.1 s after the qualifying shot.
	/// </summary>
	public IEnumerator waitShotNoOther() {
		yield return new WaitForSeconds(0.1f);
		
		finish();
	}
	/// <summary>
	/// Finishes after the given seconds regardless of input.
	/// </summary>
	public IEnumerator waitFinish(float time) {
		yield return new WaitForSeconds(time);
		
		finish();
	}

	void finish() {
		Debug.Log("finish");
		// Guards against repeat calls from several coroutines.
		if(finishFlg == false) {
			finishFlg = true;
			
			if(pic != null) {
				pic.transform.FindChild("pic").GetComponent<SpriteRenderer>().renderer.enabled = false;
			}


			var paramObj = new Dictionary<string, object>();
			paramObj["uid"] = SceneBase.userID;
			paramObj["tutorial_id"] = (int)tutorialSts;
			paramObj["version"] = "112";
			
			Tutorial.OnSuccess onSuccess = () =>
			{
				Debug.Log("SendLogData:Success");
			};
			
			Tutorial.OnError onError = (errorCode, errorMsg) =>
			{
				Debug.Log("SendLogData:Error_ErrorCode:"+errorCode +"_ErrorMsg:"+errorMsg);
			};


			// Re-enables hits and clears the enabled name so normal input is no longer restricted
			// once the step ends.
			Util.setHitEnable(true);
			Util.setEnableColiderName(string.Empty);
			
			// Marked done before closeCallback, so a callback that creates the next step sees
			// getState true; that step still waits at least a frame because viewingFlg stays set
			// until the end of this method.
			tutorialFlg[(int)tutorialState] = true;
			tutorialState = TutorialState.NONE;
			
			if(closeCallback != null) {
				closeCallback();
				closeCallback = null;
			}
			
			// Destroy is deferred to the end of the frame, so the rest of this method still runs
			// on this object.
			if(ctrl != TutorialCtrlState.TUTORIAL_NO_DELETE) {
				Destroy(gameObject);
				if(finger != null) {
					Destroy(finger);
				}
				if(arrow != null) {
					Destroy(arrow);
				}
			}
			// Cleared last, which lets waiting instances leave checkUnique's first loop on their
			// next resume.
			viewingFlg = false;
		}
	}
	
	public delegate void OnSuccess();
	public delegate void OnError(string errorCode, string detail);

	/// <summary>
	/// Lazily creates 37 false entries indexed by the TutorialState integer value, so every state
	/// used with this class must have a value from 0 to 36.
	/// </summary>
	private static void flgInit() {
		if(tutorialFlg == null) {
			tutorialFlg = new List<bool>();
			for(int i=0; i<37; ++i) {	// NONEからTUTORIAL_FINISHまで
				tutorialFlg.Add(false);
			}
		}
	}
}
