/*
 * Static helpers that build asset paths from numeric ids, padded with fillZero, and ask
 * SpriteManager or ObjectManager to load them; each loaded texture is wrapped in a Sprite and
 * passed to the caller's callback, and other helpers parse the id back out of a texture name. A
 * second group polls Unity Input once per frame to decide whether a tap, release or swipe landed
 * on a given collider. That group keeps its state in static fields shared by every caller, so
 * calls made for different objects affect each other. The rest opens share pages, parses the OS
 * version string and maps item and color codes to Japanese display names.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

public class Util
{
	public static void debugLog(object message) 
	{
	}

	public static void debugLog(object message, UnityEngine.Object context)
	{
	}

	// 報酬スプライト取得.
	public static void getRewardSprite(Action<Sprite> func, int type, int id=0, string size="s")
	{	
		string fileName = string.Empty;
		// ASSETBUNDLE_MAX_NUM is only a starting value; every switch branch overwrites it.
		LoadAssetBundle.AssetBundleType bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_MAX_NUM;

		switch ((RewardTypeConst)type) {
		case RewardTypeConst.REWARD_TYPE_BELL:
			bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE;
			fileName = "item/128/icon_m_bell";
			break;

		case RewardTypeConst.REWARD_TYPE_GOLDBELL:
			bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE;
			fileName = "item/128/icon_m_goldbell_"+fillZero(id, 3);
			break;

		case RewardTypeConst.REWARD_TYPE_CAN:
			bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE;
			fileName = "item/128/icon_m_can";
			break;

		case RewardTypeConst.REWARD_TYPE_ITEM:
			bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE;
			fileName = "item/128/icon_m_item_"+fillZero(id, 3);
			break;

		case RewardTypeConst.REWARD_TYPE_ROOM:
			bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE;
			fileName = "item/128/icon_m_room_"+fillZero(id, 3);
			break;

		case RewardTypeConst.REWARD_TYPE_ACCESSORY:
			bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_ACCESSORY_PACK;
			break;

		case RewardTypeConst.REWARD_TYPE_DRESS:
			bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_DRESS_ICON;
			break;

		case RewardTypeConst.REWARD_TYPE_BG:
			bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE;
			fileName = "item/128/icon_m_bg_"+fillZero(id, 3);
			break;

		case RewardTypeConst.REWARD_TYPE_HOUSECAT:
			bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE;
			fileName = "item/128/icon_m_housecat";
			break;

		case RewardTypeConst.REWARD_TYPE_CAT:
			// Cat assets are split over numbered bundles: version 1 maps to ASSETBUNDLE_CAT_01 and
			// version 3 to two members past it, so those enum members must stay consecutive.
			int ver = LoadAssetBundle.getVerByCatID(id);
			bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_CAT_01 + (ver-1);
			fileName = "icon/m/cat_icon_m_"+fillZero(id, 5);
			break;

		default:
			bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE;
			// Other types build the name from the type number as well, e.g. type 12 with id 4
			// gives "item/128/icon_m_012_004".
			fileName = "item/128/icon_m_"+fillZero(type, 3)+"_"+fillZero(id, 3);
			break;
		}

		if (bType == LoadAssetBundle.AssetBundleType.ASSETBUNDLE_ACCESSORY_PACK) {
			Util.getAccessorySprite(id, func, "s");
		}
		else if (bType == LoadAssetBundle.AssetBundleType.ASSETBUNDLE_DRESS_ICON) {
			Util.getDressSprite(id, func, "s");
		}
		else {
			SpriteManager.GetInstance().Register(bType, fileName, 
				(tex) => {
					// Uses the whole texture with a centred pivot.
					Sprite buff = Sprite.Create(
						tex, 
						new Rect(0f, 0f, tex.width, tex.height),
						new Vector2(0.5f, 0.5f));
					func(buff);
				}
			);
		}
	}

	// RewardSpriteより猫ID取得.
	public static int getCatIdFromRewardSprite(Texture2D tex)
	{
		int retCatId = 0;

		string assetName = tex.name;
		// Expects names like "cat_icon_m_00123", which gives 123; any other text left after the
		// prefix is removed makes int.Parse throw FormatException.
		assetName = assetName.Replace("cat_icon_m_", string.Empty);
		retCatId = int.Parse(assetName);
				
		return retCatId;
	}

	// BaseCatスプライト取得.
	public static void getBaseCatSprite(int id, Action<Sprite[]> func)
	{
		int ver = LoadAssetBundle.getVerByCatID(id);
		LoadAssetBundle.AssetBundleType bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_CAT_01 + (ver-1);

		// The sheet is cut into a 5 by 5 grid of 128-pixel cells, read left to right from the top
		// row, so the texture needs at least 640 by 640 pixels and the callback's array index is
		// y*5+x.
		SpriteManager.GetInstance().Register(bType, "basecat/catw_"+fillZero(id, 5), 
			(tex) => {
				List<Sprite> buff = new List<Sprite>();
				int spriteSize = 128;
				for (int y=0; y<5; y++)
				{
					for (int x=0; x<5; x++)
					{
						Sprite spr = Sprite.Create(
							tex, 
							new Rect(0+spriteSize*x, tex.height-spriteSize-spriteSize*y, spriteSize, spriteSize),
							new Vector2(0.5f, 0.0f));
						buff.Add(spr);
					}
				}
				// The callback receives a new array, so clearing the list afterwards does not
				// empty it.
				func(buff.ToArray());
				buff.Clear();
			}
		);
	}

	// ドロップ子猫スプライト取得.
	public static void getDropCatSprite(CatColorConst color, RarityConst rarity, Action<Sprite> func)
	{
		// Each color texture holds one top strip of 64-pixel cells, one per rarity, starting at
		// rarity 1: rarity 1 reads x 0 and rarity 3 reads x 128.
		SpriteManager.GetInstance().Register(LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE, "drop/cat_drop_"+fillZero(((int)color), 5), 
			(tex) => {
				int spriteSize = 64;
				Sprite spr = Sprite.Create(
					tex, 
					new Rect(0+spriteSize*(((int)rarity)-1), tex.height-spriteSize, spriteSize, spriteSize),
					new Vector2(0.5f, 0.5f));
				func(spr);
			}
		);
	}

	// リザルト猫スプライト取得.
	public static void getResultCatSprite(int id, Action<Sprite> func)
	{
		int ver = LoadAssetBundle.getVerByCatID(id);
		LoadAssetBundle.AssetBundleType bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_CAT_01 + (ver-1);
		string assetName = "face/m/cat_face_m_"+fillZero(id, 5);

		SpriteManager.GetInstance().Register(bType, assetName, 
			(tex) => {
				Sprite buff = Sprite.Create(
					tex, 
					new Rect(0f, 54f, tex.width, tex.height-54),
					new Vector2(0.5f, 1.0f));
				func(buff);
			}
		);
	}

	// ResultCatSpriteより猫ID取得.
	public static int getIdFromResultCatSprite(Texture2D tex)
	{
		int retCatId = 0;

		string assetName = tex.name;
		// Strips both the icon and the face prefix, so either texture yields the cat id.
		assetName = assetName.Replace("cat_icon_m_", string.Empty);
		assetName = assetName.Replace("cat_face_m_", string.Empty);
		retCatId = int.Parse(assetName);

		return retCatId;
	}


	// ShopCatSpriteより猫ID取得.
	public static int getIdFromPhotoSprite(Texture2D tex)
	{
		int retCatId = 0;
		string assetName = tex.name;
		assetName = assetName.Replace("cat_photo_", string.Empty);
		// Parses names like "cat_photo_00042" to 42.
		retCatId = int.Parse(assetName);
		return retCatId;
	}





	// 猫顔スプライト取得.
	public static void getFaceSprite(int id, Action<Sprite> func, string size="m")
	{
		int ver = LoadAssetBundle.getVerByCatID(id);
		LoadAssetBundle.AssetBundleType bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_CAT_01 + (ver-1);
		// size picks both the folder and the file name, e.g. size "s" and id 5 give
		// "face/s/cat_face_s_00005".
		string assetName = "face/"+size+"/cat_face_"+size+"_"+fillZero(id, 5);
		
		SpriteManager.GetInstance().Register(bType, assetName, 
			(tex) => {
				Sprite buff = Sprite.Create(
					tex, 
					new Rect(0f, 0f, tex.width, tex.height),
					new Vector2(0.5f, 0.5f));
				func(buff);
			}
		);
	}

	// 猫立ち絵スプライト取得.
	public static void getUnitSprite(int id, Action<Sprite> func, string size="m")
	{
	}

	// 猫立ち絵スプライトより猫ID取得.
	public static int getIdFromUnitSprite(Texture2D tex)
	{
		int retCatId = 0;
		string assetName = tex.name;
		assetName = assetName.Replace("cat_unit_l_", string.Empty);
		retCatId = int.Parse(assetName);
		return retCatId;
	}

	// HomeBgスプライト取得.
	public static void getHomeBgSprite(string id, Action<Sprite> func)
	{
		string assetName = "home_bg_"+id;
		int nowHour = DateTime.Now.Hour;
		// Device local hours 0 to 8 and 18 to 23 use the night background, 9 to 17 the day one;
		// the choice is made once per call.
		if(nowHour <= 8 || 18 <= nowHour) {
			assetName = "home_night_bg_"+id;
		}
		SpriteManager.GetInstance().RegisterNoCache(LoadAssetBundle.AssetBundleType.ASSETBUNDLE_HOME_BG, assetName,
			(tex) => {
				Sprite buff = Sprite.Create(
					tex, 
					new Rect(0f, 0f, tex.width, tex.height),
					new Vector2(0.5f, 0.5f));
				func(buff);
			}
		);
	}

	// アクセサリスプライト取得.
	public static void getAccessorySprite(int id, Action<Sprite> func, string size="m")
	{
		string fileName = string.Empty;
		LoadAssetBundle.AssetBundleType bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE;

		// Size "s" loads the small icon image and "m" the full accessory image, both from the
		// accessory pack.
		switch (size) {
		case "s":
			bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_ACCESSORY_PACK;
			fileName = "accessory_icon/accessory_icon_"+fillZero(id, 5);
			break;

		case "m":
			bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_ACCESSORY_PACK;
			fileName = "accessory/accessory_"+fillZero(id, 5);
			break;
		}
		
		SpriteManager.GetInstance().Register(bType, fileName, 
			(tex) => {
				Sprite buff = Sprite.Create(
					tex, 
					new Rect(0f, 0f, tex.width, tex.height),
					new Vector2(0.5f, 0.0f));
				func(buff);
			}
		);
	}

	// 衣装スプライト取得.
	public static void getDressSprite(int id, Action<Sprite> func, string size="m")
	{
		string fileName = string.Empty;
		LoadAssetBundle.AssetBundleType bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE;
		
		// Both branches load the same icon, so every size gives the same sprite.
		switch (size) {
		case "m":
			bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_DRESS_ICON;
			fileName = "dress_icon_"+fillZero(id, 5);
			break;
			
		default:
			bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_DRESS_ICON;
			fileName = "dress_icon_"+fillZero(id, 5);
			break;
		}
		
		SpriteManager.GetInstance().RegisterNoCache(bType, fileName, 
			(tex) => {
				Sprite buff = Sprite.Create(
					tex, 
					new Rect(0f, 0f, tex.width, tex.height),
					new Vector2(0.5f, 0.5f));
				func(buff);
			}
		);
	}

	// アクセサリスプライトよりアクセサリID取得.
	public static int getIdFromAccessorySprite(Texture2D tex)
	{
		int accessoryId = 0;
		string assetName = tex.name;
		// Icon names such as "accessory_icon_00012" contain "icon" past index 0, so that prefix is
		// stripped and 12 remains; names like "accessory_00012" take the other branch.
		if(assetName.IndexOf("icon") > 0) {
			assetName = assetName.Replace("accessory_icon_", string.Empty);
			accessoryId = int.Parse(assetName);
		} else {
			assetName = assetName.Replace("accessory_", string.Empty);
			accessoryId = int.Parse(assetName);
		}
		return accessoryId;
	}

	// Live2Dテクスチャ取得.
	public static void getLive2DTexture(int id, int dressID, int texNo, Action<Texture2D> func)
	{
		Debug.Log("getLive2DTexture:"+id+":"+dressID+":"+texNo);
		LoadAssetBundle.AssetBundleType bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_LIVE2D_PACK;
		// All Live2D assets for one cat and dress sit under a folder such as "live2d_00003_00001";
		// texNo 0 reads "model.1024/texture_00".
		string dirName = "live2d_"+fillZero(id, 5)+"_"+fillZero(dressID, 5);
		string objName = "model.1024/texture_"+fillZero(texNo, 2);
		
		ObjectManager.GetInstance().RegisterNoCache(bType, dirName, objName, 
			(tex) => {
				// The loaded object is cast, so the named asset must be a Texture2D or the cast
				// throws InvalidCastException.
				func((Texture2D)tex);
			}
		);
	}
	
	// Live2Dモック取得.
	public static void getLive2DMoc(int id, int dressID, Action<TextAsset> func)
	{
		LoadAssetBundle.AssetBundleType bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_LIVE2D_PACK;
		string dirName = "live2d_"+fillZero(id, 5)+"_"+fillZero(dressID, 5);
		string objName = "model.moc";
		
		ObjectManager.GetInstance().RegisterNoCache(bType, dirName, objName, 
			(tex) => {
				// Same cast rule as the texture loader, here to TextAsset.
				func((TextAsset)tex);
			}
		);
	}
	
	// Live2Dモーション取得.
	public static void getLive2DMtn(int id, int dressID, string mtnName, Action<TextAsset> func)
	{
		LoadAssetBundle.AssetBundleType bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_LIVE2D_PACK;
		string dirName = "live2d_"+fillZero(id, 5)+"_"+fillZero(dressID, 5);
		// mtnName is used as given, so "idle" reads "mtn/idle.mtn".
		string objName = "mtn/"+mtnName+".mtn";
		
		ObjectManager.GetInstance().RegisterNoCache(bType, dirName, objName, 
			(tex) => {
				func((TextAsset)tex);
			}
		);
	}
	
	/// <summary>
	/// Food icons are named by food id and a step from getFoodStep, e.g. id 2 and step 3 give
	/// "item/128/icon_food_002_03".
	/// </summary>
	public static void getFoodSprite(Action<Sprite> func, int id, int step)
	{
		LoadAssetBundle.AssetBundleType bType = LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE;
		string fileName = "item/128/icon_food_"+fillZero(id, 3)+"_"+fillZero(step, 2);
		
		SpriteManager.GetInstance().Register(bType, fileName, 
			(tex) => {
				Sprite buff = Sprite.Create(
					tex, 
					new Rect(0f, 0f, tex.width, tex.height),
					new Vector2(0.5f, 0.5f));
				func(buff);
			}
		);
	}

	/// <summary>
	/// Returns 3 when empty, 1 when full and 2 when below the maximum: 0 of 10 gives 3, 10 of 10
	/// gives 1, 4 of 10 gives 2. Amount 0 with maximum 0 gives 1, and an amount above the maximum
	/// also gives 1.
	/// </summary>
	public static int getFoodStep(int foodAmount, int foodMaxAmount)
	{
		// 飢え.
		if(foodAmount == 0 && foodMaxAmount > 0) {
			return 3;
		}
		// 満腹.
		if(foodAmount == foodMaxAmount) {
			return 1;
		}
		// 空腹.
		if(foodAmount < foodMaxAmount) {
			return 2;
		}

		return 1;
	}
	
	// n桁の数字を0(ゼロ)fill.
	public static string fillZero(int id, int digitNum)
	{
		// Adds one zero for each power of ten from 10 up to 10^(digitNum-1) that is greater than
		// id: fillZero(7, 3) gives "007" and fillZero(42, 5) gives "00042". Longer numbers are
		// returned unpadded, so fillZero(1234, 3) gives "1234".
		int digit = 1;
		string addStr = id.ToString();
		for(int i=0; i<digitNum-1; ++i) {
			digit *= 10;
			if(id < digit) {
				addStr = '0' + addStr;
			}
		}
		return addStr;
	}

	/// <summary>
	/// tapTest sets this in once mode after it reports a press and clears it when nothing is
	/// pressed; all callers of tapTest share it.
	/// </summary>
	static bool onceFlg = false;
	/// <summary>
	/// Any value above zero makes shotTest reject the current release as a drag; only 0 or
	/// MOVE_NONE_FRAME are stored.
	/// </summary>
	static int moveCancelCnt = 0;
	/// <summary>
	/// Screen position where the press began; shotTest compares it with the release position.
	/// </summary>
	static Vector3 shotMousePos = Vector3.zero;
	/// <summary>
	/// Names of the last colliders hit by shotTest, swipeTest and tapTest. They keep their value
	/// until resetHitColiderName runs.
	/// </summary>
	static string _shotColiderName = string.Empty;
	static string _swipeColiderName = string.Empty;
	static string _tapColiderName = string.Empty;
	static int MOVE_NONE_FRAME = 2;
	/// <summary>
	/// Limit on the squared distance moved along either axis, so a touch may drift about 22 pixels
	/// on each axis and still count as a tap.
	/// </summary>
	static int MOVE_LENGTH = 500;

	static Vector3 _hitPos = Vector3.zero;
	/// <summary>
	/// When false, the input tests only react to colliders whose name contains _enableColiderName,
	/// and an empty name blocks them all.
	/// </summary>
	static bool _hitEnable = true;
	static string _enableColiderName = string.Empty;

	public static string shotColiderName {
		get { return _shotColiderName; } 
	}
	public static string swipeColiderName {
		get { return _swipeColiderName; } 
	}
	public static string tapColiderName {
		get { return _tapColiderName; } 
	}

	public static void resetHitColiderName() {
		_shotColiderName = string.Empty;
		_swipeColiderName = string.Empty;
		_tapColiderName = string.Empty;
	}
		
	public static Vector3 hitPos {
		get { return _hitPos; } 
	}
		
	public static bool hitEnable {
		get { return _hitEnable; } 
	}
	public static void setHitEnable(bool hitEnable_)
 	{
		_hitEnable = hitEnable_;
	}
		
	public static string enableColiderName {
		get { return _enableColiderName;} 
	}
	public static void setEnableColiderName(string enableColiderName_)
	{
		_enableColiderName = enableColiderName_;
	}

	public static bool shotTest(Camera camera = null, Collider collider = null, int layerMask=0)
	{
		// While input is disabled, a collider whose name contains enableColiderName still passes;
		// a null collider or an empty filter name ends the test.
		if(!Util.hitEnable) {
			if(collider == null) {
				return false;
			}
			if(Util.enableColiderName == string.Empty) {
				return false;
			}
			if(Util.enableColiderName != string.Empty && collider.name.IndexOf(Util.enableColiderName) == -1) {
				return false;
			}
		}

		// Two or more touches are ignored.
		if(Input.touchCount < 2) {

			if(Input.touchCount == 1) {
				Touch t = Input.touches[0];

				if(t.phase == TouchPhase.Began) {
					// A tap counts only on release; the start position is stored here and the
					// Began frame itself returns false.
					shotMousePos = new Vector3(t.position.x, t.position.y);
				}

				if(t.phase == TouchPhase.Ended) {
					float dx = t.position.x - shotMousePos.x;
					float dy = t.position.y - shotMousePos.y;
					float xl = dx*dx;
					float yl = dy*dy;
					// Squared deltas are compared: 20 pixels gives 400 and still taps, 25 pixels
					// gives 625 and cancels.
					if(xl > MOVE_LENGTH || yl > MOVE_LENGTH) {
						moveCancelCnt = MOVE_NONE_FRAME;
					} else {
						moveCancelCnt = 0;
					}

					// Without a camera and collider, any release counts, even after a drag.
					if(camera == null && collider == null) {
						return true;
					}
					if(moveCancelCnt > 0) {
						return false;
					}

					Ray ray = camera.ScreenPointToRay(Input.touches[0].position);
					RaycastHit hit;
					// hitPos holds the ray origin, not the point that was hit.
					_hitPos = ray.origin;

					bool isHit = (layerMask != 0) ? Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, layerMask) : Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity);
					if(isHit) {
						// Colliders named "mask" are never recorded as the shot collider, but they
						// are still compared with the target.
						if(hit.collider.name != "mask") {
							_shotColiderName = hit.collider.name;
						}
						// A ray that hits some other collider falls through to the final return
						// false.
						if(hit.collider == collider) {
							return true;
						}
					}
					else {
						return false;
					}
				}
			}
			else if(Input.GetMouseButtonUp(0)) {
				// With a mouse, any change in position between press and release cancels the
				// click, unlike the touch threshold.
				if(shotMousePos.x != Input.mousePosition.x || shotMousePos.y != Input.mousePosition.y) {
					moveCancelCnt = MOVE_NONE_FRAME;
				} else {
					moveCancelCnt = 0;
				}

				if(camera == null && collider == null) {
					return true;
				}
				if(moveCancelCnt > 0) {
					return false;
				}

				Ray ray = camera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				_hitPos = ray.origin;

				Debug.Log("layerMask:"+layerMask);
				bool isHit = (layerMask != 0) ? Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, layerMask) : Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity);
				if(isHit) {
					Debug.Log("shotHit:"+hit.collider.name);
					if(hit.collider.name != "mask") {
						_shotColiderName = hit.collider.name;
					}
					if(hit.collider == collider) {
						return true;
					}
				}
				else {
					return false;
				}
			}
			else if(Input.GetMouseButtonDown(0)) {
				shotMousePos = Input.mousePosition;
			}
		}
		return false;
	}

	static private SwipeDirection preSts;
	static private Vector3 swipePos = Vector3.zero;
	static private int swipeCnt = 0;
	/// <summary>
	/// swipeCnt keeps a touch counted as a swipe for some frames after it stops moving; each moving
	/// frame reloads it with BUFFER_FRAME. swipePos and preSts belong to swipeDirectionalTest.
	/// </summary>
	static private int BUFFER_FRAME = 20;

	public static SwipeDirection swipeDirectionalTest(Camera camera, Collider collider, int layerMask=0)
	{
		if(!Util.hitEnable) {
			if(collider == null) {
				return SwipeDirection.SWIPE_NONE;
			}
			if(Util.enableColiderName == string.Empty) {
				return SwipeDirection.SWIPE_NONE;
			}
			if(Util.enableColiderName != string.Empty && collider.name.IndexOf(Util.enableColiderName) == -1) {
				return SwipeDirection.SWIPE_NONE;
			}
		}

		// A direction is worked out only while swipeTest reports contact with the collider.
		bool shot = swipeTest(camera, collider, layerMask);

		if(shot) {
			// The first frame of contact stores a start position and returns SWIPE_OTHER;
			// Vector3.zero marks that no position is stored yet.
			if(swipePos == Vector3.zero) {
				swipePos = Input.mousePosition;
				return SwipeDirection.SWIPE_OTHER;
			}

			SwipeDirection nowSts;
			Vector2 v = Input.mousePosition - swipePos;
			float x2 = v.x * v.x;
			float y2 = v.y * v.y;
			// The axis with the larger squared change wins: a move of (-30, 10) gives 900 against
			// 100, so SWIPE_LEFT. A tie, including no movement, repeats the last direction.
			if(x2 > y2) {
				if(v.x < 0) {
					nowSts = SwipeDirection.SWIPE_LEFT;
				} else {
					nowSts = SwipeDirection.SWIPE_RIGHT;
				}
			} else if(x2 < y2) {
				if(v.y < 0) {
					nowSts = SwipeDirection.SWIPE_DOWN;
				} else {
					nowSts = SwipeDirection.SWIPE_UP;
				}
			} else {
				nowSts = preSts;
			}
			// Each frame is compared with the previous frame's position, not with where the swipe
			// started.
			swipePos = Input.mousePosition;
			preSts = nowSts;
			return nowSts;
		}
		return SwipeDirection.SWIPE_NONE;
	}


	public static bool swipeTest(Camera camera = null, Collider collider = null, int layerMask=0)
	{
		if(!Util.hitEnable) {
			if(collider == null) {
				return false;
			}
			if(Util.enableColiderName == string.Empty) {
				return false;
			}
			if(Util.enableColiderName != string.Empty && collider.name.IndexOf(Util.enableColiderName) == -1) {
				return false;
			}
		}
		
		if(Input.touchCount < 2) {
			
			if(Input.touchCount == 1) {
				bool isSwipe = false;
				Ray ray;
				RaycastHit hit;

				if(camera == null && collider == null) {
					return true;
				}
				
				// The touch ray is cast every frame, so a finger that slides off the collider ends
				// the swipe at once.
				ray = camera.ScreenPointToRay(Input.touches[0].position);
				
				if(!(layerMask != 0 ? Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, layerMask) : Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity))) {
					return false;
				}
				
				if(hit.collider == collider) {
					isSwipe = true;
				}

				Touch t = Input.touches[0];

				if(isSwipe) {
					_swipeColiderName = hit.collider.name;
					
					// Moved, Ended and Canceled phases count as motion and reload the buffer.
					// Began and Stationary frames count it down, so once motion stops the swipe is
					// still reported for 19 more frames.
					if(t.phase != TouchPhase.Stationary && t.phase != TouchPhase.Began) {
						swipeCnt = BUFFER_FRAME;
						return true;
					} else {
						swipeCnt--;
						if(swipeCnt <= 0) {
							swipeCnt = 0;
						}
						if(swipeCnt > 0) {
							return true;
						}
					}
				}


			}
			else if(Input.GetMouseButton(0)) {
				if(camera == null && collider == null) {
					return true;
				}

				// With a mouse, a held button over the collider counts as a swipe whether it moves
				// or not.
				Ray ray = camera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
					
				bool isHit = (layerMask != 0) ? Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, layerMask) : Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity);
				if(isHit) {
					_swipeColiderName = hit.collider.name;
					Debug.Log("swipeHit:"+hit.collider+" collider:"+collider);
					if(hit.collider == collider) {
						return true;
					}
				}
				else {
					return false;
				}
			}
		}
		return false;
	}

	/*
	 * タップ２回以上の入力禁止
	 * once  : 強制的にくっつけて離すタイプにするか
	 * began : BEGANをドラッグとみなす（スクロールジャンプの対策）
	 * return: 0->無。1->引っかかり。2->離し
	 */
	public static int tapTest(Camera camera, Collider collider, bool once=false, int layerMask=0, bool began=false)
	{
		// Returns 0 when no press is on the collider, 1 while it is pressed and 2 when nothing is
		// pressed.
		if(!Util.hitEnable) {
			if(collider == null) {
				return 0;
			}
			if(Util.enableColiderName == string.Empty) {
				return 0;
			}
			if(Util.enableColiderName != string.Empty && collider.name.IndexOf(Util.enableColiderName) == -1) {
				return 0;
			}
		}
		
		if(Input.touchCount < 2) {
			
			if(Input.touchCount == 1) {
				Touch t = Input.touches[0];
				bool isTouching = false;
				if(!began) {
					// With began set, a Moved touch is treated as a release and returns 2.
					isTouching = (t.phase == TouchPhase.Began || t.phase == TouchPhase.Moved || t.phase == TouchPhase.Stationary);
				} else {
					isTouching = (t.phase == TouchPhase.Began || t.phase == TouchPhase.Stationary);
				}
				
				if(isTouching) {
					// Without a camera and collider, every held frame returns 1; in once mode only
					// the first does, until input stops.
					if(camera == null && collider == null && onceFlg == false) {
						if(once) {
							onceFlg = true;
						}
						return 1;
					}

					if(camera == null) {
						return 0;
					}

					Ray ray = camera.ScreenPointToRay(Input.touches[0].position);
					RaycastHit hit;
					
					bool isHit = (layerMask != 0) ? Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, layerMask) : Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity);
					if(isHit) {
						_tapColiderName = hit.collider.name;
						
						// In once mode, the first frame over the collider returns 1 and later
						// frames return 0 until onceFlg is cleared.
						if(!once || (once && !onceFlg)) {
							if(hit.collider == collider) {
								if(once) {
									onceFlg = true;
								}
								return 1;
							}
						}
					}
					else {
						return 0;
					}
				} else {
					// Ended or Canceled touches return 2 and re-arm once mode.
					if(once) {
						onceFlg = false;
					}
					return 2;
				}
			}
			else if(Input.GetMouseButton(0)) {
				if(camera == null && collider == null && onceFlg == false) {
					if(once) {
						onceFlg = true;
					}
					return 1;
				}

				if(camera == null) {
					return 0;
				}

				Ray ray = camera.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
					
				bool isHit = (layerMask != 0) ? Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity, layerMask) : Physics.Raycast(ray.origin, ray.direction, out hit, Mathf.Infinity);
				if(isHit) {
					_tapColiderName = hit.collider.name;
					
					if(!once || (once && !onceFlg)) {
						if(hit.collider == collider) {
							if(once) {
								onceFlg = true;
							}
							return 1;
						}
					}
				}
				else {
					return 0;
				}
			}
			else {
				// With no touch and no mouse button held, this branch runs on every idle frame, so
				// 2 means nothing is pressed, not only the frame of release.
				if(once) {
					onceFlg = false;
				}
				return 2;
			}
		}
		return 0;
	}

	/*
	 * tweetする
	 */
	public static void postToTwitter(string msg, string tag=" #thisGameTag")
	{
		// Opens the Twitter tweet intent page in the browser, with the escaped message and hashtag
		// as its text.
		Application.OpenURL("http://twitter.com/intent/tweet?text="+WWW.EscapeURL(msg+tag));
	}

	public static void postToLine(string msg)
	{
		// Opens LINE's text share page, with the message escaped as UTF-8.
		Application.OpenURL("http://line.naver.jp/R/msg/text/?"+WWW.EscapeURL(msg, Encoding.UTF8));
	}

	/*
	 * 端末のOSを判定
	 */
	public static float getiOSVersion()
	{
		return -1.0f;
	}

	public static float getAndroidVersion()
	{
		string os = SystemInfo.operatingSystem;
		float ret = 0f;
		// Keeps the text before the first '/', takes the last word before the first dot as the
		// major number, and joins every later dot part after a single point: "Android OS 4.4.2 /
		// API-19" becomes "4.42" and parses as 4.42.
		os = os.Split(new char[]{'/'})[0];
		string[] bufs = os.Split(new char[]{'.'});
		string ver = string.Empty;
		
		for (int i=0; i<bufs.Length; i++)
		{
			if(i==0) {
				string[] words = bufs[i].Trim().Split(new char[]{' '});
				ver += words[words.Length-1]+'.';
			} else {
				ver += bufs[i];
			}
		}
		// Invariant culture makes '.' the decimal point whatever the device locale.
		ret = float.Parse(ver, System.Globalization.CultureInfo.InvariantCulture);
		return ret;
	}

	public static float getOSVersion()
	{
		// Uses the Android parsing on every platform.
		return Util.getAndroidVersion();
	}

	public static string getOS()
	{
		return SystemInfo.operatingSystem;
	}

	/*
	 * transactionId など桁数の多い文字列を4文字ごとに区切る形式に変換する
	 */
	public static string ChangeIdString(string original)
	{
		// An empty string gives an empty result; a null string throws NullReferenceException on
		// Length.
		if (original.Length == 0) {
			return string.Empty;
		}

		int length = original.Length;
		// The first group takes the leftover length%4 characters, or 4 when the length divides
		// evenly, so every later group has four characters: "1234567890" gives "12.3456.7890".
		int ceilSize = length % 4;
		if (ceilSize == 0) {
			ceilSize = 4;
		}
		
		string retStr = string.Empty;
		for(int i=0; i<ceilSize; i++) {
			retStr += original[i];
		}
		retStr += '.';
		
		int cnt = 0;
		for(int i=0; i<length-ceilSize; i++) {
			retStr += original[ceilSize+i];
			// cnt counts the characters in the current group, and no dot is added after the final
			// character.
			if(cnt == 3 && i != length-ceilSize-1) {
				retStr += '.';
				cnt = 0;
			} else {
				cnt++;
			}
		}
		return retStr;
	}

	/// <summary> 景品のアイテム種別とアイテムIDから、アイテム名を取得する。 </summary>
	public static string getItemName(int itemType, int itemId) {
		// Returns Japanese display names for gift types. ITEM has names for ids 1 to 3 only; any
		// other id logs an error and returns an empty string.
		GiftData.GiftType type = (GiftData.GiftType)itemType;
		switch (type) {
		case GiftData.GiftType.BELL:
			return "鈴";
		case GiftData.GiftType.BELL_GOLD:
			return "金の鈴";
		case GiftData.GiftType.CAN:
			return "猫缶";
		case GiftData.GiftType.ITEM:
			if (itemId == 1) {
				return "かつおぶし";
			} else if (itemId == 2) {
				return "高級かつおぶし";
			} else if (itemId == 3) {
				return "最高級かつおぶし";
			}
			Debug.LogError("Unknown item: type = " + itemType + ", itemId = " + itemId);
			return string.Empty;
		case GiftData.GiftType.ROOM:
			return "部屋";
		case GiftData.GiftType.ACCESSORY:
			return "アクセサリ";
		case GiftData.GiftType.DRESS:
			return "衣装";
		default:
			return string.Empty;
		}
	}

	/// <summary> 猫の体色を表す名前を取得する </summary>
	public static string getCatColorName(int catColor) {
		// Codes 1 to 6 have color names; any other code gives the Japanese word for unknown.
		switch (catColor) {
		case 1:
			return "茶褐色・金";
		case 2:
			return "灰";
		case 3:
			return "ピンク";
		case 4:
			return "黒";
		case 5:
			return "青";
		case 6:
			return "白";
		default:
			return "不明";
		}
	}
}
