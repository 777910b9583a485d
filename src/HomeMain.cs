using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ホーム. HomeDataから来ているねこ・ご飯/アクセサリの置き場・背景・所持数・なでポイントを出す
/// </summary>
public class HomeMain : SceneBase {
	// Editorでの設定項目
	public GameObject homeUIPrefab;				//ヘッダ(ベル・猫缶)やメニューのUI
	public GameObject homeBgPrefab;
	public GameObject catHomePrefab;
	public GameObject foodSpotPrefab;
	public GameObject smallAccessorySpotPrefab;	//sizeType 1
	public GameObject largeAccessorySpotPrefab;	//sizeType 2
	public GameObject nadePointPrefab;
	public GameObject cursorPrefab;				//単一撮影でねこを選ぶカーソル
	public BackGroundSlider backGroundSlider;	//部屋(ねこ・置き場はこの下)
	public GameObject tutorialPrefab;
	public GameObject accessoryListPrefab;		//アクセ背景: 置くもの(ごはん・アクセサリ)の一覧

	//ご飯を置く場所のサイズタイプ
	const int FOOD_SIZE_TYPE = 3;

	private NadePoint nadePoint;
	private List<CatHome> cats = new List<CatHome>();
	private GameObject shortCutMenu;
	//撮影中はねこを選んでもメニューを出さない
	private bool catSelectEnable = true;

	protected override void Awake() {
		base.Awake();
		// BGM starts in Awake, before Start builds the room.
		UtilSound.playVolumeBGM(BGMConst.BGM_HOME, true);
	}

	void Start() {
		HomeData homeData = LoadDataBase<HomeData>.Instance;
		Transform room = backGroundSlider.transform;

		GameObject ui = Instantiate(homeUIPrefab) as GameObject;
		ui.transform.SetParent(NGUIPanel.transform, false);
		ui.transform.FindChild("canLabel").GetComponent<LabelMonitor>().OnMonitorText += () => LoadDataBase<UserData>.Instance.status.can.ToString();

		nadePoint = (Instantiate(nadePointPrefab) as GameObject).GetComponent<NadePoint>();
		// nadePoint must exist before updateNadePoint uses it.
		updateNadePoint();

		(Instantiate(homeBgPrefab) as GameObject).transform.parent = room;

		//置き場. ご飯とアクセサリは今置いてあるものを出す
		foreach (PlaceData place in homeData.placeData) {
			GameObject spot;
			// sizeType 3 is food and 1 is a small accessory spot; any other value gets the large
			// prefab.
			if (place.sizeType == FOOD_SIZE_TYPE) {
				spot = homeFoodSpot.CreateHomeSpot(foodSpotPrefab, place.placeId);
			} else {
				spot = homeAccessorySpot.CreateHomeSpot(place.sizeType == 1 ? smallAccessorySpotPrefab : largeAccessorySpotPrefab, place.placeId);
				//一覧でアクセサリを選んだときだけ置ける
				spot.GetComponent<SimpleButton>().EnableButton = homeData.HomeMode == HomeData.Mode.SetAccessory;
			}
			spot.transform.position = place.worldPos;
			// World position is set first; assigning transform.parent keeps it, so the spot stays
			// at place.worldPos.
			spot.transform.parent = room;
			SpriteRenderer sRenderer = spot.GetComponent<SpriteRenderer>();
			PutFoodData food = homeData.foodData.FirstOrDefault(i => i.placeId == place.placeId);
			// itemId 0 means nothing is placed, and the prefab's sprite stays.
			if (food != null && food.itemId > 0) {
				Util.getFoodSprite((sprite) => { sRenderer.sprite = sprite; }, food.itemId, Util.getFoodStep(food.foodAmount, food.foodMaxAmount));
			}
			PutAccessoryData accessory = homeData.accessoryData.FirstOrDefault(i => i.placeId == place.placeId);
			if (accessory != null) {
				Util.getAccessorySprite(accessory.accessory_id, (sprite) => { sRenderer.sprite = sprite; }, "m");
			}
		}

		//来ているねこ
		foreach (object data in homeData.cameCatData) {
			DBResult objCat = new DBResult((IDictionary<string, object>)data);
			CatStatus sts = new CatStatus(objCat.getValue<int>("cat_id"), objCat.getValue<int>("cat_chara_id"), objCat.getValue<int>("accessory_id"),
										objCat.getValue<string>("cat_name"),
										objCat.getValue<int>("place_id"), objCat.getValue<int>("order_no"), objCat.getValue<int>("anime_type"),
										objCat.getValue<float>("pos_x"), objCat.getValue<float>("pos_y"),
										objCat.getValue<int>("cat_love_lv"), objCat.getValue<int>("cat_love_exp_now"),
										objCat.getValue<int>("cat_love_exp_max"), objCat.getValue<int>("house_cat_love_lv"));
			sts.setPos(new Vector3(sts.pos_x, sts.pos_y));
			GameObject catObj = CatHome.Instantiate(catHomePrefab, sts);
			catObj.name = sts.name;
			catObj.transform.parent = room;
			// CatHome is on the child "picParent". The list holds that child, so cursors are
			// placed at its position.
			CatHome cat = catObj.transform.FindChild("picParent").GetComponent<CatHome>();
			// Each handler captures its own `cat`, because foreach gives a fresh variable on each
			// pass.
			cat.OnCatSelectEvent += (catID) => openShortCutMenu(cat);
			cats.Add(cat);
		}

		//こんにちはボイス
		if (homeData.isOnceDaily && homeData.loginVoiceID != 0) {
			UtilSound.playVoiceByID(homeData.loginVoiceID, homeData.loginVoiceCharaID, false);
		}
		startTutorial();
	}

	//初回チュートリアルのホームの段階. 買い物・きせかえの段階はそのダイアログが出す
	static readonly TutorialState[] homeTutorial = {
		TutorialState.TUTORIAL_START, TutorialState.FOOD_START, TutorialState.MENU_TO_PUT_FOOD, TutorialState.SELECT_FOOD,
		TutorialState.PUT_FOOD, TutorialState.PUT_FOOD_FINISH, TutorialState.MENU_TO_BUY_ACCESSORY,
		TutorialState.MENU_TO_PUT_ACCESSORY, TutorialState.SELECT_PUT_ACCESSORY, TutorialState.PUT_ACCESSORY, TutorialState.CAME_CAT,
		TutorialState.NADE_START, TutorialState.DRESSUP_START, TutorialState.MENU_TO_BUY_DRESS,
		TutorialState.MENU_TO_DRESSUP, TutorialState.SELECT_DRESSUP_CAT, TutorialState.HOMECAT_START, TutorialState.HOMECAT_SELECT_BUTTON,
	};

	//置くもの・置き場を選ぶ段階はそのタッチでホームを読み直す: 次の段階は新しいホームが出す
	static readonly TutorialState[] reloadingTutorial = {
		TutorialState.SELECT_FOOD, TutorialState.PUT_FOOD, TutorialState.SELECT_PUT_ACCESSORY, TutorialState.PUT_ACCESSORY,
	};

	//次のホームの段階を出し, 終わったらPlayerPrefsに残して次へ
	void startTutorial() {
		// Takes the first home step still enabled. When none is enabled, FirstOrDefault gives
		// NONE, the enum's zero value.
		TutorialState state = homeTutorial.FirstOrDefault(s => Tutorial.getEnable(s));
		// Every step but the first waits for the enum value just before it. For example,
		// MENU_TO_PUT_ACCESSORY waits for BUY_ACCESSORY_FINISH, which the shop's dialogs complete.
		if (state == TutorialState.NONE || state != TutorialState.TUTORIAL_START && !Tutorial.getState(state - 1)) {
			return;
		}
		Tutorial.Instantiate(tutorialPrefab, state, () => {
			// Recorded before moving on, so the next startTutorial skips this step.
			PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(state), 1);
			// Reloading steps do not chain here; the new home's Start picks up the next step.
			if (!reloadingTutorial.Contains(state)) {
				startTutorial();
			}
		}, state == TutorialState.NADE_START ? TutorialCtrlState.TUTORIAL_SWIPE : TutorialCtrlState.TUTORIAL_SHOT);
	}

	//ねこを選んだらショートカットメニュー(詳細・着せ替え・家ネコ)
	void openShortCutMenu(CatHome cat) {
		// While shooting, tapping a cat does not open the menu.
		if (!catSelectEnable) {
			return;
		}
		// Only one shortcut menu is open at a time.
		if (shortCutMenu != null) {
			Destroy(shortCutMenu);
		}
		HomeCatSelectShortCutMenu menu = HomeCatSelectShortCutMenu.catSelectPopup(cat.shortCutMenu, cat.catID, cat.catName);
		menu.transform.SetParent(NGUIPanel.transform, false);
		shortCutMenu = menu.gameObject;
	}

	//メニューのアクセ背景ボタン: 置くものの一覧を開く
	public void openAccessoryList() {
		(Instantiate(accessoryListPrefab) as GameObject).transform.SetParent(NGUIPanel.transform, false);
	}

	public void setCanNum(int canNum) {
		LoadDataBase<UserData>.Instance.status.can = canNum;	//ラベルはLabelMonitorが追う
	}

	public void updateNadePoint() {
		nadePoint.updatePushNotification();
		nadePoint.updateLeftTime();
	}

	/// <summary>
	/// 単一撮影: ねこごとにカーソルを出し、選ばれたカーソルを返す
	/// </summary>
	public void setupSingleShoot(Action<GameObject> onSelect) {
		// Cat menus stay off until BackDefaultMode.
		catSelectEnable = false;
		GameObject cursors = new GameObject("cursors");
		foreach (CatHome cat in cats) {
			GameObject cursor = Instantiate(cursorPrefab, cat.transform.position, Quaternion.identity) as GameObject;
			cursor.transform.parent = cursors.transform;
			cursor.GetComponent<SimpleButton>().onClickEvent.AddListener(() => {
				// All cursors are hidden before onSelect runs, so only one pick is made.
				foreach (Transform child in cursors.transform) {
					child.gameObject.SetActive(false);
				}
				onSelect(cursor);
			});
		}
	}

	/// <summary>
	/// きせかえ(プレゼントモード): ねこごとにカーソルを出し、選ばれたねこに着せる衣装のリストへ
	/// </summary>
	public void setupPresentDress() {
		LoadDataBase<HomeData>.Instance.HomeMode = HomeData.Mode.PresentDress;
		setupSingleShoot((cursor) => {
			// Cursors were created at the cats' positions, so a position match finds the cat. When
			// two cats share a position, the first one is taken.
			CatHome cat = cats.First(c => c.transform.position == cursor.transform.position);
			LoadDataBase<DressData>.Instance.selectCatId = cat.catID;
			LoadDataBase<DressData>.Instance.selectCatName = cat.catName;
			// The mode is reset before dressInit leaves this screen.
			LoadDataBase<HomeData>.Instance.HomeMode = HomeData.Mode.Default;
			LoadDataBase<DressData>.Instance.dressInit(null);
		});
	}

	//撮影から戻った
	public void BackDefaultMode() {
		catSelectEnable = true;
	}
}
