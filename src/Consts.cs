// ゲーム全体で使う定数

// チュートリアルの段階(順番に進む. PlayerPrefs "tutorial_番号" に完了を記録)
public enum TutorialState {
	/// <summary>
	/// Order matters. HomeMain takes `state - 1` as the step before a state, so inserting or moving
	/// a value changes which step gates which.
	/// </summary>
	NONE,
	TUTORIAL_START,
	FOOD_START,
	MENU_TO_PUT_FOOD,
	SELECT_FOOD,
	PUT_FOOD,
	PUT_FOOD_FINISH,
	MENU_TO_BUY_ACCESSORY,
	SELECT_BUY_ACCESSORY,
	BUY_COMFIRM_ACCESSORY,
	BUY_ACCESSORY_FINISH,
	MENU_TO_PUT_ACCESSORY,
	SELECT_PUT_ACCESSORY,
	PUT_ACCESSORY,
	CAME_CAT,
	NADE_START,
	DRESSUP_START,
	MENU_TO_BUY_DRESS,
	SELECT_BUY_DRESS,
	BUY_COMFIRM_DRESS,
	BUY_DRESS_FINISH,
	MENU_TO_DRESSUP,
	SELECT_DRESSUP_CAT,
	SELECT_USE_DRESS,
	USE_DRESS_CONFIRM,
	SUPER_NADENADE_START,
	NADE_POINT,
	NADENADE,
	LOVE_LV_UP,
	NADE_POINT_HEAL,
	CAN_HEAL,
	SUPER_NADENADE_FINISH,
	MENU_TO_HOME,
	HOMECAT_START,
	HOMECAT_SELECT_BUTTON,
	HOMECAT_FINISH,
	TUTORIAL_FINISH,
}

// チュートリアルの完了のさせ方
public enum TutorialCtrlState {
	TUTORIAL_SHOT,			// 指定の場所をタップ
	TUTORIAL_SWIPE,			// 指定の場所をなでる
	TUTORIAL_SHOT_NO_OTHER,	// どこかをタップ
	TUTORIAL_NO_DELETE,		// 完了しても消さない
}

public enum SEConst {
	SE_NONE,
	SE_BUTTON_SHORT,
	SE_BUTTON_LONG,
	SE_BUTTON_CANCEL,
	SE_OPEN_WINDOW,
	SE_CAM_SHUTTER,
	SE_HEAL,
	SE_NADENADE,
	SE_CAT_GROW,
	BUTTON_01,
	HE,
}

public enum BGMConst {
	BGM_TITLE,
	BGM_HOME,
	BGM_STORY,
	BGM_SUPER_NADE_TIME,
}

// ボイスの種類(値はボイスID)
public enum VoiceConst {
	/// <summary>
	/// The values are the server's voice ids and must not be renumbered.
	/// </summary>
	VOICE_TITLE = 1,
	VOICE_HOME = 2,
	VOICE_SLEEP = 3,
}

// Live2Dモーション(SimpleModel.mtnNameListの順)
public enum L2DMotionConst {
	WAIT,
	NECK,
	HEAD,
	FACE,
	BREAST,
	EAR,
	TAIL,
}

// サーバーの cat_rarity
public enum RarityConst {
	/// <summary>
	/// Starts at 1 to match the server's values.
	/// </summary>
	RARITY_N = 1,
	RARITY_R,
	RARITY_SR,
	RARITY_UR,
}

// サーバーの cat_color (1～6, 名前はUtil.getCatColorName)
public enum CatColorConst {
}

// 属性
public enum ElementConst {
}

// サーバーの報酬・商品種別(item_type)
public enum RewardTypeConst {
	REWARD_TYPE_BELL = 1,
	REWARD_TYPE_GOLDBELL,
	REWARD_TYPE_CAN,
	REWARD_TYPE_ITEM,
	REWARD_TYPE_ROOM,
	REWARD_TYPE_ACCESSORY,
	REWARD_TYPE_DRESS,
	REWARD_TYPE_HOUSECAT,	// 8
	REWARD_TYPE_CAT,		// 9
	/// <summary>
	/// Values are the server's item_type. 10 is skipped, so BG is 11.
	/// </summary>
	REWARD_TYPE_BG = 11,	// 10 はおさかな
}

public enum SwipeDirection {
	SWIPE_NONE,
	SWIPE_UP,
	SWIPE_DOWN,
	SWIPE_LEFT,
	SWIPE_RIGHT,
	SWIPE_OTHER,
}

public class GiftData {
	// RewardTypeConstと同じ番号
	public enum GiftType {
		/// <summary>
		/// Cast to int and passed where RewardTypeConst numbers are expected, so the two must stay
		/// equal.
		/// </summary>
		BELL = 1,
		BELL_GOLD,
		CAN,
		ITEM,
		ROOM,
		ACCESSORY,
		DRESS,
	}
}

public class RandomReward {
	public enum RewardType {
		/// <summary>
		/// Equals GiftType.ITEM, the item type under which foods are looked up.
		/// </summary>
		Food = 4,	// かつおぶし(item_type 4)
	}
}
