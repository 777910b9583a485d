// Stand-in for the game's server: the requests, each (c, f) that the client sends, answered with the fields
// that its caller reads and changing the player's state; and the small fixed catalog (cats, voices, foods,
// accessories, dresses, shop items, serial codes) that the real server keeps in its database.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public partial class GameServer
{
	// ---- the catalog ----

	public class CatDef
	{
		public int id, chara, rarity, color, sex, age, texNum, sizeType;
		public string name, birthday, personal, hobby, talent, like, hate, cast, comment;
		public bool gacha = true;
	}

	public const int DOG_CAT_ID = 3;		// the dog: a house cat from the start that can't leave (HouseCatMenu, HouseCatSelectableItem)
	public static readonly CatDef[] Cats = {
		new CatDef { id = 1, name = "ミケ", chara = 1, rarity = 1, color = 1, sex = 2, age = 2, sizeType = 2, birthday = "02/22", personal = "のんびり", hobby = "ひなたぼっこ", talent = "どこでも寝る", like = "かつおぶし", hate = "掃除機", cast = "ねこ山みけ子", comment = "ミケだにゃ。よろしくにゃ！" },
		new CatDef { id = 2, name = "クロ", chara = 2, rarity = 1, color = 4, sex = 1, age = 3, sizeType = 2, birthday = "10/31", personal = "クール", hobby = "夜のおさんぽ", talent = "音をたてずに歩く", like = "高いところ", hate = "お風呂", cast = "黒田くろ", comment = "……クロだ。よろしく。" },
		new CatDef { id = DOG_CAT_ID, name = "ポチ", chara = 3, rarity = 1, color = 1, sex = 1, age = 4, sizeType = 3, birthday = "11/01", personal = "まじめ", hobby = "おるすばん", talent = "おすわり", like = "ボール", hate = "かみなり", cast = "犬飼ぽち", comment = "ワン！ここはまかせるワン！", gacha = false },
		new CatDef { id = 4, name = "シロ", chara = 4, rarity = 1, color = 6, sex = 2, age = 1, sizeType = 1, birthday = "01/15", personal = "あまえんぼう", hobby = "毛づくろい", talent = "おねだり", like = "毛糸玉", hate = "雨", cast = "白井しろ", comment = "シロにゃ～。なでてほしいにゃ～" },
		new CatDef { id = 5, name = "トラ", chara = 5, rarity = 2, color = 1, sex = 1, age = 5, sizeType = 3, birthday = "05/05", personal = "やんちゃ", hobby = "かけっこ", talent = "ジャンプ", like = "ダンボール", hate = "にんじん", cast = "虎谷とら", comment = "トラさまのお通りにゃ！" },
		new CatDef { id = 6, name = "サバ", chara = 6, rarity = 2, color = 2, sex = 2, age = 2, sizeType = 2, birthday = "03/14", personal = "しっかりもの", hobby = "お料理", talent = "早起き", like = "おさかな", hate = "寝坊", cast = "鯖江さば", comment = "サバよ。ちゃんとごはん食べてる？" },
		new CatDef { id = 7, name = "ハチワレ", chara = 7, rarity = 2, color = 4, sex = 1, age = 3, sizeType = 2, birthday = "08/08", personal = "おちゃらけ", hobby = "ものまね", talent = "変顔", like = "ボール", hate = "静かな場所", cast = "八割はち", comment = "ハチワレにゃ！おもしろいことしようにゃ！" },
		new CatDef { id = 8, name = "ルナ", chara = 8, rarity = 3, color = 5, sex = 2, age = 4, sizeType = 1, birthday = "09/15", personal = "ミステリアス", hobby = "お月見", talent = "未来がわかる", like = "キャットタワー", hate = "うるさい人", cast = "月野るな", comment = "ルナよ。あなたを待っていたわ。" },
		new CatDef { id = 9, name = "ソラ", chara = 9, rarity = 3, color = 5, sex = 1, age = 2, sizeType = 3, birthday = "07/07", personal = "ゆうかん", hobby = "冒険", talent = "木登り", like = "ダンボール", hate = "退屈", cast = "青空そら", comment = "ソラだ！いっしょに冒険しようぜ！" },
		new CatDef { id = 10, name = "モモ", chara = 10, rarity = 1, color = 3, sex = 2, age = 1, sizeType = 1, birthday = "04/01", personal = "ひとみしり", hobby = "おひるね", talent = "丸くなる", like = "ゆかた", hate = "知らない人", cast = "桃井もも", comment = "モモ…です。よ、よろしくにゃ…" },
		new CatDef { id = LILIYA_CAT_ID, name = "リーリヤ", chara = 11, rarity = 1, color = 6, sex = 2, age = 2, sizeType = 2, birthday = "02/22", personal = "せわずき", hobby = "おうちの案内", talent = "にゃんこを呼ぶ", like = "かつおぶし", hate = "ひとりぼっち", cast = "りりや", comment = "リーリヤにゃ。おうちのことはまかせるにゃ！", gacha = false },
	};
	static readonly int[] StartCats = { 1, 2, DOG_CAT_ID };
	const int LILIYA_CAT_ID = 11;	// the cat that comes once food and an accessory are placed (the tutorial's リーリヤ)
	const int MAX_LOVE_LV = 5;
	const int NADE_LOVE_UP = 5;
	const int NP_MAX = 5;
	const int NP_SECONDS = 300;		// "減ったなでポイントは５分ごとに回復する" (Tutorial)
	const int ONE_NEED_FISH = 10;
	const int ONE_NEED_SR_TICKET = 1;
	const int NAME_MAX = 10;
	const int SELF_CAMERA_MAX = 3;
	const int FISH_DAYS = 30;
	public const string KNOWN_SERIAL = "NYANKO2016";
	public const string OTHER_PLAYER_CODE = "2016.0222";	// a player who is not on this machine, as Util.ChangeIdString writes it

	class VoiceDef
	{
		public int id, category, releaseType, releaseValue, needLv;	// needLv 0: from the start, -1: once heard at home
		public string line, hint;
	}
	static readonly VoiceDef[] Voices = {
		new VoiceDef { id = 1, category = 1, releaseType = 0, needLv = 0, line = "{0}だにゃ。よろしくにゃ！", hint = "はじめから" },
		new VoiceDef { id = 2, category = 1, releaseType = 6, needLv = -1, line = "ごろごろ…きもちいいにゃ", hint = "ホームでなでると" },
		new VoiceDef { id = 3, category = 1, releaseType = 6, releaseValue = 1, needLv = -1, line = "すやすや…むにゃむにゃ", hint = "寝ているときになでると" },
		new VoiceDef { id = 101, category = 3, releaseType = 7, needLv = 1, line = "あたま、もっとなでてにゃ", hint = "なかよしLv1" },
		new VoiceDef { id = 102, category = 3, releaseType = 8, needLv = 1, line = "くびはくすぐったいにゃ", hint = "なかよしLv1" },
		new VoiceDef { id = 103, category = 4, releaseType = 9, needLv = 2, line = "みみはびんかんなのにゃ～", hint = "なかよしLv2" },
		new VoiceDef { id = 104, category = 4, releaseType = 10, needLv = 2, line = "おかお、はずかしいにゃ", hint = "なかよしLv2" },
		new VoiceDef { id = 105, category = 5, releaseType = 11, needLv = 3, line = "えへへ、だいすきにゃ", hint = "なかよしLv3" },
		new VoiceDef { id = 106, category = 6, releaseType = 12, needLv = 4, line = "しっぽは特別な人だけにゃ", hint = "なかよしLv4" },
	};

	static readonly string[] FoodNames = { "", "かつおぶし", "高級かつおぶし", "最高級かつおぶし" };
	static readonly int[] FoodMax = { 0, 4, 8, 12 };	// food_max_amount; one eaten every 30 minutes

	class AccessoryDef { public int id, size, rarity; public string name; }
	static readonly AccessoryDef[] Accessories = {
		new AccessoryDef { id = 1, size = 1, rarity = 1, name = "毛糸玉" },
		new AccessoryDef { id = 2, size = 2, rarity = 3, name = "キャットタワー" },
		new AccessoryDef { id = 3, size = 1, rarity = 2, name = "ボール" },
		new AccessoryDef { id = 4, size = 2, rarity = 1, name = "ダンボール" },
		new AccessoryDef { id = 5, size = 1, rarity = 1, name = "リボン" },
	};
	static readonly int[] StartAccessories = { 3 };

	class DressDef { public int id, voiceId; public string name, info, line; }
	static readonly DressDef[] Dresses = {
		new DressDef { id = 10000, voiceId = 200, name = "いつもの服", info = "いつも着ている\\nお気に入りの服にゃ", line = "やっぱりこの服がおちつくにゃ" },
		new DressDef { id = 10001, voiceId = 201, name = "セーラー服", info = "きりっとした\\nセーラー服にゃ", line = "セーラー服、にあってるかにゃ？" },
		new DressDef { id = 10002, voiceId = 202, name = "ゆかた", info = "夏祭りにぴったりの\\nゆかたにゃ", line = "ゆかたでおまつりにいきたいにゃ" },
		new DressDef { id = 10010, voiceId = 210, name = "みずぎ", info = "海にいきたくなる\\nみずぎにゃ", line = "ちょっとはずかしいにゃ…" },
	};
	static readonly int[] StartDresses = { 10001 };

	// payment_type 1: real money (the store), 2: bells, 3: gold bells. item_type as RewardTypeConst; 10: a fish pack here
	class ShopDef { public int paymentId, paymentType, itemType, itemId, itemNum, price, size, otoku; public bool once; public string name, comment, category; }
	static readonly ShopDef[] Shop = {
		new ShopDef { paymentId = 1, paymentType = 1, itemType = 2, itemId = 1, itemNum = 10, price = 120, name = "金の鈴10個", comment = "金の鈴が10個にゃ", category = "金の鈴" },
		new ShopDef { paymentId = 2, paymentType = 1, itemType = 2, itemId = 5, itemNum = 50, price = 480, otoku = 1, name = "金の鈴50個", comment = "おとくな金の鈴50個にゃ", category = "金の鈴" },
		new ShopDef { paymentId = 3, paymentType = 3, itemType = 1, itemId = 1, itemNum = 1000, price = 5, name = "鈴1000個", comment = "金の鈴5個で鈴1000個にゃ", category = "鈴" },
		new ShopDef { paymentId = 4, paymentType = 2, itemType = 3, itemId = 1, itemNum = 1, price = 300, name = "猫缶", comment = "なでポイントが\\n全回復するにゃ", category = "猫缶" },
		new ShopDef { paymentId = 5, paymentType = 3, itemType = 3, itemId = 1, itemNum = 5, price = 5, otoku = 1, name = "猫缶5個", comment = "猫缶が5個にゃ", category = "猫缶" },
		new ShopDef { paymentId = 6, paymentType = 2, itemType = 4, itemId = 2, itemNum = 3, price = 200, name = "高級かつおぶし3個", comment = "ねこが長く\\nいてくれるにゃ", category = "ごはん" },
		new ShopDef { paymentId = 7, paymentType = 3, itemType = 4, itemId = 3, itemNum = 3, price = 3, name = "最高級かつおぶし3個", comment = "ねこが大よろこび\\nするにゃ", category = "ごはん" },
		new ShopDef { paymentId = 16, paymentType = 2, itemType = 6, itemId = 5, itemNum = 1, price = 100, size = 1, once = true, name = "リボン", comment = "かわいい\\nリボンにゃ", category = "アクセサリ" },
		new ShopDef { paymentId = 8, paymentType = 2, itemType = 6, itemId = 1, itemNum = 1, price = 500, size = 1, once = true, name = "毛糸玉", comment = "ころころ転がる\\n毛糸玉にゃ", category = "アクセサリ" },
		new ShopDef { paymentId = 9, paymentType = 3, itemType = 6, itemId = 2, itemNum = 1, price = 10, size = 2, once = true, name = "キャットタワー", comment = "高いところが\\n好きなねこに", category = "アクセサリ" },
		new ShopDef { paymentId = 10, paymentType = 2, itemType = 6, itemId = 4, itemNum = 1, price = 300, size = 2, once = true, name = "ダンボール", comment = "ねこはみんな\\nダンボールが好き", category = "アクセサリ" },
		new ShopDef { paymentId = 17, paymentType = 2, itemType = 7, itemId = 10000, itemNum = 1, price = 0, once = true, name = "いつもの服", comment = "この衣装は\\n特別に無料にゃ", category = "衣装" },
		new ShopDef { paymentId = 11, paymentType = 2, itemType = 7, itemId = 10002, itemNum = 1, price = 800, once = true, name = "ゆかた", comment = "夏祭りにぴったりの\\nゆかたにゃ", category = "衣装" },
		new ShopDef { paymentId = 12, paymentType = 3, itemType = 7, itemId = 10010, itemNum = 1, price = 20, once = true, name = "みずぎ", comment = "海にいきたくなる\\nみずぎにゃ", category = "衣装" },
		new ShopDef { paymentId = 13, paymentType = 3, itemType = 5, itemId = 2, itemNum = 1, price = 30, once = true, name = "お部屋", comment = "お部屋がひとつ増えて\\n家猫の枠も増えるにゃ", category = "お部屋" },
		new ShopDef { paymentId = 14, paymentType = 2, itemType = 11, itemId = 2, itemNum = 1, price = 1000, once = true, name = "和室の壁紙", comment = "お部屋が和室に\\nなるにゃ", category = "壁紙" },
		new ShopDef { paymentId = 15, paymentType = 2, itemType = 10, itemId = 1, itemNum = 10, price = 2000, name = "おさかな10匹", comment = "にゃんこカメラに\\nつかうおさかなにゃ", category = "おさかな" },
	};

	// serial code -> (bells, gold bells (fish), cans, message)
	static readonly Dictionary<string, (int bell, int fish, int can, string message)> Serials = new Dictionary<string, (int, int, int, string)> {
		[KNOWN_SERIAL] = (1000, 10, 0, "シリアルコードのプレゼントにゃ！\\n鈴1000個とおさかな10匹をうけとったにゃ"),
		["NEKOKAN3"] = (0, 0, 3, "シリアルコードのプレゼントにゃ！\\n猫缶3個をうけとったにゃ"),
	};
	const int INVITE_GIFT_FISH = 5;
	const int INVITE_MAX = 10;

	// the places of one room: 2 food places (size 3), 2 small (1) and 1 large (2) accessory places
	static readonly (int id, int size, double x, double y)[] RoomPlaces = {
		(1, 3, -1.2, -0.4), (2, 3, 1.2, -0.4), (3, 1, -2.2, -1.8), (4, 1, 2.2, -1.8), (5, 2, 0.0, 1.2),
	};
	const double ROOM_WIDTH = 6.4;
	static readonly (double x, double y)[] CatSpots = { (-0.6, -2.2), (0.9, -2.6), (-1.8, -1.2), (1.6, -1.0), (-2.2, 0.2), (2.0, 0.4), (0.0, -1.4), (-1.0, 0.6), (1.0, 0.6) };

	// ---- dispatch ----

	Dictionary<string, object> Dispatch(Dictionary<string, string> q)
	{
		string Q(string key) => q.TryGetValue(key, out var v) ? v : string.Empty;
		int I(string key) => int.TryParse(Q(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : 0;

		string uid = Q("uniqueID");
		if (uid.Length == 0) return Code(400);
		var p = PlayerOf(uid);
		Tick(p);
		switch (Q("c") + "/" + Q("f")) {
			case "Index/getBundleVersion": return Ok(BundleVersion(p));
			case "DeviceChange/getPlayerCode": return Ok(new Dictionary<string, object> { ["user_id"] = Dotted(p.code) });
			case "Index/isPlayerNameInputed": return Ok(p.name.Length > 0);
			case "Index/validate": return Ok(Validate(Q("name")));
			case "Index/userCreate": return Ok(Profile(p, Q("name"), Q("birthday"), "登録したにゃ！\\nよろしくにゃ"));
			case "Index/changePlayerProfile": return Ok(Profile(p, Q("name"), Q("birthday"), "プロフィールを変更したにゃ"));
			case "Shop/shopInit": return Ok(ShopResult(p, null));
			case "Shop/buyItem": return Ok(BuyItem(p, I("payment_id")));
			case "Home/init": return Ok(HomeInit(p));
			case "Home/canHeal": return Ok(CanHeal(p));
			case "Home/nadeVoice": return Ok(NadeVoice(p, I("catID"), I("voiceID")));
			case "Home/superNadenade": return Ok(SuperNadenade(p, I("catID")));
			case "PutFood/put": return Ok(PutFood(p, I("itemID"), I("placeID")));
			case "Accessory/init": return Ok(new Dictionary<string, object> { ["userAccessoryData"] = p.accessories.Select((a, i) => (object)new Dictionary<string, object> {
				["user_accessory_id"] = i + 1, ["accessory_id"] = a, ["rarity"] = Accessories.First(d => d.id == a).rarity }).ToList() });
			case "Accessory/putAccessory": return Ok(PutAccessory(p, I("accessory_id"), I("place_id")));
			case "CameraGacha/cameraGachaInit": return Ok(CameraGachaInit(p));
			case "CameraGacha/doRareGasya": return Ok(Gacha(p, false, Q("cameraMultiMode") == "1" ? 5 : 1));
			case "CameraGacha/doSRTicketGasya": return Ok(Gacha(p, true, 1));
			case "CameraLot/sendUserCatName": return Ok(NameCat(p, I("catId"), Q("userCatName")));
			case "CameraLot/initCameraGachaList": return Ok(GachaList(I("cameraColor"), I("rank"), Q("onlySR") == "1"));
			case "Camera/cameraInit": return Ok(CameraInit(p));
			case "Collection/collectionInit": return Ok(CollectionInit(p));
			case "Collection/getCatDetailData": return Ok(CatDetail(p, I("catID")));
			case "Dress/init": return Ok(new Dictionary<string, object> { ["userDressData"] = p.dresses.OrderBy(id => id).Select(DressMap).ToList<object>() });
			case "DressUp/init": return Ok(DressUp(p, I("catID"), I("dressID")));
			case "HouseCat/init": return Ok(new Dictionary<string, object> { ["UserHouseCatData"] = HouseCatList(p) });
			case "HouseCat/regist": return Ok(HouseCatRegist(p, I("cat_id")));
			case "HouseCat/delete": return Ok(HouseCatDelete(p, I("cat_id")));
			case "Invite/clientInfo": return Ok(InviteInfo(p));
			case "Invite/invitedBy": return Ok(InvitedBy(p, Q("inviteCode")));
			case "SerialCode/sendSerialCode": return Ok(SerialCode(p, Q("serialCode")));
			case "Debug/insertRandomCat": return Ok(InsertRandomCat(p));
		}
		return Code(404);
	}

	// ---- players ----

	Player PlayerOf(string uid)
	{
		if (state.players.TryGetValue(uid, out var p)) return p;
		int id = state.nextUserId++;
		p = new Player {
			userId = id, code = (10000000 + id * 7919).ToString(CultureInfo.InvariantCulture),
			bell = 3000, goldBell = 30, can = 0, srTicket = 1, nadePoint = NP_MAX, npTime = Now(),
		};
		p.foodStock[1] = 10; p.foodStock[2] = 2; p.foodStock[3] = 0;
		foreach (int c in StartCats) p.cats.Add(NewCat(c));
		p.houseCats.Add(DOG_CAT_ID);
		p.dresses.AddRange(StartDresses);
		p.accessories.AddRange(StartAccessories);
		state.players[uid] = p;
		return p;
	}

	static Cat NewCat(int catId) => new Cat { catId = catId, name = CatDefOf(catId).name, lastCame = Stamp() };

	static CatDef CatDefOf(int catId) => Cats.FirstOrDefault(c => c.id == catId);

	static long Now() => DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	static string Stamp() => DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
	static string Today() => DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

	// the code as Util.ChangeIdString writes it ("1000.7919")
	static string Dotted(string digits)
	{
		int head = digits.Length % 4 == 0 ? 4 : digits.Length % 4;
		var parts = new List<string> { digits.Substring(0, head) };
		for (int i = head; i < digits.Length; i += 4) parts.Add(digits.Substring(i, 4));
		return string.Join(".", parts);
	}

	// nade points come back one each NP_SECONDS; gift fish older than FISH_DAYS go
	void Tick(Player p)
	{
		long now = Now();
		if (p.nadePoint >= NP_MAX) {
			p.npTime = now;
		} else {
			long gained = (now - p.npTime) / NP_SECONDS;
			if (gained > 0) {
				p.nadePoint = (int)Math.Min(NP_MAX, p.nadePoint + gained);
				p.npTime = p.nadePoint >= NP_MAX ? now : p.npTime + gained * NP_SECONDS;
			}
		}
		foreach (var g in p.fishGrants.Where(g => now - g.time >= FISH_DAYS * 86400L).ToList()) {
			p.goldBell -= Math.Min(g.count, p.goldBell);
			p.fishGrants.Remove(g);
		}
	}

	static int NpLeft(Player p) => p.nadePoint >= NP_MAX ? 0 : (int)Math.Max(0, NP_SECONDS - (Now() - p.npTime));

	static int HouseSlots(Player p) => Math.Min(6, 1 + p.rooms);
	static int CatCapacity(Player p) => 5 * p.rooms;	// below the 9 gacha cats, so that a player can fill it
	static int OwnCatCount(Player p) => p.cats.Count(c => c.catId != DOG_CAT_ID);

	void GiveFish(Player p, int n)
	{
		p.goldBell += n;
		p.fishGrants.Add(new FishGrant { time = Now(), count = n });
	}

	// the snake_case map that UserData builds PlayerStatus from. Fish are the gold bells: the camera gacha's
	// one-shot button compares the gold bells with the fish a shot needs, so one counter serves both
	static Dictionary<string, object> UserData(Player p)
	{
		int lv = 1 + p.exp / 20;
		return new Dictionary<string, object> {
			["user_id"] = p.userId, ["name"] = p.name, ["nade_point"] = p.nadePoint, ["np_left_time"] = NpLeft(p),
			["lv"] = lv, ["max_exp"] = lv * 20, ["min_exp"] = (lv - 1) * 20, ["exp"] = p.exp,
			["bell"] = p.bell, ["gold_bell"] = p.goldBell, ["fish"] = p.goldBell, ["can"] = p.can,
			["birthday"] = p.birthday, ["room_max_num"] = p.rooms - 1,
			["present_num"] = 0, ["notice_num"] = 0, ["mission_item_num"] = 0, ["friend_request_num"] = 0,
			["camera_tutorial"] = p.cameraTutorial, ["cat_num"] = p.houseCats.Count, ["cat_max"] = HouseSlots(p),
			["katuobushi"] = p.foodStock[1], ["koukyu_katuobushi"] = p.foodStock[2], ["saikoukyu_katuobushi"] = p.foodStock[3],
		};
	}

	// ---- title, profile ----

	static Dictionary<string, object> BundleVersion(Player p)
	{
		var charas = p.cats.Where(c => c.catId != DOG_CAT_ID).Select(c => CatDefOf(c.catId).chara).Distinct().ToList();
		return new Dictionary<string, object> {
			["ios_invite_version"] = 1, ["resource_version"] = 1, ["other_bundle_version"] = 1, ["skill_bundle_version"] = 1,
			["event_bundle_version"] = 1, ["accessory_bundle_version"] = 1, ["chara_bundle_version"] = 1,
			["chara2_bundle_version"] = 1, ["chara3_bundle_version"] = 1, ["voice_bundle_version"] = 1,
			["voice2_bundle_version"] = 1, ["voice3_bundle_version"] = 1,
			["ver1_bundle_cat_id"] = 100, ["ver2_bundle_cat_id"] = 200, ["ver1_bundle_chara_id"] = 100, ["ver2_bundle_chara_id"] = 200,
			["title_call_chara_ids"] = charas.Count > 0 ? string.Join(",", charas) : "1,2",
			["google_play_id"] = "jp.example.nyanko", ["apple_store_id"] = 123456789, ["apple_store_name"] = "nyanko",
		};
	}

	// a player's or a cat's name: success, or the reason in `detail`
	static Dictionary<string, object> Validate(string name)
	{
		name = (name ?? string.Empty).Trim();
		string detail = name.Length == 0 ? "名前を入力してほしいにゃ"
			: name.Length > NAME_MAX ? "名前は" + NAME_MAX + "文字までにしてほしいにゃ"
			: name.Any(char.IsControl) ? "使えない文字がはいってるにゃ" : string.Empty;
		return new Dictionary<string, object> { ["success"] = detail.Length == 0, ["detail"] = detail };
	}

	static Dictionary<string, object> Profile(Player p, string name, string birthday, string done)
	{
		var check = Validate(name);
		if (!(bool)check["success"]) return check;
		if (!DateTime.TryParseExact(birthday, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var day))
			return new Dictionary<string, object> { ["success"] = false, ["detail"] = "誕生日が正しくないにゃ" };
		p.name = name.Trim();
		p.birthday = day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
		return new Dictionary<string, object> { ["success"] = true, ["detail"] = done, ["UserData"] = UserData(p) };
	}

	// ---- shop ----

	static Dictionary<string, object> ShopResult(Player p, Dictionary<string, object> into)
	{
		into = into ?? new Dictionary<string, object>();
		into["UserData"] = UserData(p);
		into["DataShop"] = Shop.Select(s => (object)new Dictionary<string, object> {
			["payment_id"] = s.paymentId, ["payment_type"] = s.paymentType, ["item_name"] = s.name, ["item_type"] = s.itemType,
			["item_id"] = s.itemId, ["item_num"] = s.itemNum, ["item_price"] = s.price, ["item_comment"] = s.comment,
			["otoku_icon_view"] = s.otoku, ["item_start_time"] = "2016/01/01 00:00:00", ["item_end_time"] = "2030/12/31 23:59:59",
			["category_title"] = s.category, ["is_bought"] = s.once && p.bought.Contains(s.paymentId), ["item_size"] = s.size,
		}).ToList();
		return into;
	}

	static Dictionary<string, object> BuyItem(Player p, int paymentId)
	{
		var s = Shop.FirstOrDefault(i => i.paymentId == paymentId);
		string refuse = s == null ? "商品情報が見つからないにゃ"
			: s.paymentType == 1 ? "この商品はストアで購入してほしいにゃ"
			: s.once && p.bought.Contains(s.paymentId) ? "すでにこの商品は購入済みだにゃ"
			: s.paymentType == 2 && p.bell < s.price ? "鈴が足りないにゃ"
			: s.paymentType == 3 && p.goldBell < s.price ? "金の鈴が足りないにゃ" : null;
		if (refuse != null) return new Dictionary<string, object> { ["success"] = false, ["message"] = refuse };
		if (s.paymentType == 2) p.bell -= s.price; else p.goldBell -= s.price;
		switch (s.itemType) {
			case 1: p.bell += s.itemNum; break;
			case 2: p.goldBell += s.itemNum; break;
			case 3: p.can += s.itemNum; break;
			case 4: p.foodStock[s.itemId] += s.itemNum; break;
			case 5: p.rooms = Math.Min(3, p.rooms + 1); break;
			case 6: if (!p.accessories.Contains(s.itemId)) p.accessories.Add(s.itemId); break;
			case 7: if (!p.dresses.Contains(s.itemId)) p.dresses.Add(s.itemId); break;
			case 11: p.bg = s.itemId; break;
			case 10: p.goldBell += s.itemNum; break;
		}
		if (s.once) p.bought.Add(s.paymentId);
		return ShopResult(p, new Dictionary<string, object> { ["success"] = true, ["message"] = s.name + "を購入したにゃ" });
	}

	// ---- home ----

	static List<(int id, int size, double x, double y)> Places(Player p)
	{
		var list = new List<(int, int, double, double)>();
		for (int r = 0; r < p.rooms; r++)
			foreach (var pl in RoomPlaces) list.Add((r * 10 + pl.id, pl.size, pl.x + r * ROOM_WIDTH, pl.y));
		return list;
	}

	static int FoodLeft(Food f) => (int)Math.Max(0, FoodMax[f.itemId] - (Now() - f.putTime) / 1800);

	// the cats that come home: every cat of the player but the dog, fondest first
	static List<Cat> Visitors(Player p) =>
		p.cats.Where(c => c.catId != DOG_CAT_ID).OrderByDescending(c => c.loveLv).ThenByDescending(c => c.loveExp).ThenBy(c => c.catId).Take(CatSpots.Length).ToList();

	static int LoveMax(int lv) => lv * 10;

	static Dictionary<string, object> CatMap(Player p, Cat c, int slot)
	{
		var d = CatDefOf(c.catId);
		var spot = CatSpots[slot % CatSpots.Length];
		return new Dictionary<string, object> {
			["cat_id"] = c.catId, ["cat_chara_id"] = d.chara, ["accessory_id"] = 0, ["cat_name"] = c.name,
			["place_id"] = 101 + slot, ["order_no"] = slot % 4 + 1, ["anime_type"] = slot % 3 + 1,
			["pos_x"] = spot.x + (slot % p.rooms) * ROOM_WIDTH, ["pos_y"] = spot.y,
			["cat_love_lv"] = c.loveLv, ["cat_love_exp_now"] = c.loveExp, ["cat_love_exp_max"] = LoveMax(c.loveLv),
			["house_cat_love_lv"] = d.rarity, ["dress_id"] = c.dressId,
		};
	}

	static List<object> HouseCatList(Player p) => p.houseCats.Select(id => {
		var c = p.cats.First(k => k.catId == id);
		return (object)new Dictionary<string, object> {
			["cat_id"] = id, ["cat_chara_id"] = CatDefOf(id).chara, ["cat_name"] = c.name,
			["cat_love_lv"] = c.loveLv, ["house_cat_love_lv"] = CatDefOf(id).rarity,
		};
	}).ToList();

	Dictionary<string, object> HomeInit(Player p)
	{
		string today = Today();
		bool loginBonus = p.loginDay != today;
		if (loginBonus) {
			p.loginDay = today;
			p.bell += 100;
		}
		if (p.foods.Count > 0 && p.placed.Count > 0 && !p.cats.Any(c => c.catId == LILIYA_CAT_ID)) p.cats.Add(NewCat(LILIYA_CAT_ID));
		var visitors = Visitors(p);
		foreach (var c in visitors) {
			c.lastCame = Stamp();
			if (c.visitDay != today) { c.visitDay = today; c.comeTimes++; }
			foreach (var a in p.placed) if (!c.played.Contains(a.accessoryId)) c.played.Add(a.accessoryId);
		}
		string mmdd = DateTime.Now.ToString("MM/dd", CultureInfo.InvariantCulture);
		var birthdayCats = p.cats.Where(c => CatDefOf(c.catId).birthday == mmdd).ToList();
		var warn = new Dictionary<string, object>();
		foreach (var g in p.fishGrants) {
			long daysLeft = FISH_DAYS - (Now() - g.time) / 86400;
			if (daysLeft <= 7) {
				string key = "day" + daysLeft;
				warn[key] = (warn.TryGetValue(key, out var had) ? (int)had : 0) + g.count;
			}
		}
		string first = visitors.Count > 0 ? visitors[0].name : "ねこ";
		return new Dictionary<string, object> {
			["UserData"] = UserData(p),
			["loginBonus"] = loginBonus,
			["UserAdvertisementData"] = new Dictionary<string, object> { ["banner_view"] = 1, ["offer_view"] = 1 },
			["UserCatData"] = visitors.Select((c, i) => (object)CatMap(p, c, i)).ToList(),
			["UserHouseCatData"] = HouseCatList(p),
			["UserBackGroundData"] = new Dictionary<string, object> { ["part_bg_1"] = p.bg, ["part_bg_2"] = 1, ["part_bg_3"] = 1 },
			["putAccessoryData"] = p.placed.Select(a => (object)new Dictionary<string, object> { ["place_id"] = a.placeId, ["accessory_id"] = a.accessoryId }).ToList(),
			["UserPlaceData"] = Places(p).Select(pl => (object)new Dictionary<string, object> {
				["place_id"] = pl.id, ["size_type"] = pl.size, ["room_step"] = pl.size == 3 ? 1 : 0, ["pos_x"] = pl.x, ["pos_y"] = pl.y,
			}).ToList(),
			["putFoodData"] = p.foods.Select(f => (object)new Dictionary<string, object> {
				["place_id"] = f.placeId, ["item_id"] = f.itemId, ["item_name"] = FoodNames[f.itemId],
				["food_amount"] = FoodLeft(f), ["food_max_amount"] = FoodMax[f.itemId],
			}).ToList(),
			["loginVoiceData"] = new Dictionary<string, object> {
				["voice_id"] = visitors.Count > 0 ? 1 : 0, ["cat_chara_id"] = visitors.Count > 0 ? CatDefOf(visitors[0].catId).chara : 0,
			},
			["selfCameraGachaNum"] = SelfCameraLeft(p), ["selfCameraGachaMax"] = SELF_CAMERA_MAX,
			["camera_notice_1"] = first + "がこっちを見てるにゃ", ["camera_notice_2"] = "いい顔してにゃ～",
			["camera_notice_3"] = "もうちょっと近づくにゃ", ["camera_notice_4"] = "はい、チーズにゃ！", ["camera_notice_5"] = "かわいく撮ってにゃ",
			["camera_notice_100"] = "今日はもうおしまいにゃ。また明日にゃ",
			["FishDeleteWarningData"] = warn,
			["InfoNoData"] = new Dictionary<string, object> { ["2"] = 1 },	// the home information's newest number (html/information/info_1.png)
			["birthDayCatName"] = string.Join(",", birthdayCats.Select(c => c.name)),
			["birthDayCatID"] = string.Join(",", birthdayCats.Select(c => c.catId)),
		};
	}

	// a can fills the nade points ("なでポイントは猫缶でも回復できる", Tutorial); cat_hp is the can's strength,
	// shown over the cat. The request names no cat, so no cat's love changes
	static Dictionary<string, object> CanHeal(Player p)
	{
		int up = 0;
		if (p.can > 0) {
			p.can--;
			up = NP_MAX;
			p.nadePoint = NP_MAX;
			p.npTime = Now();
		}
		return new Dictionary<string, object> {
			["healStatus"] = new Dictionary<string, object> { ["cat_hp"] = up, ["can_num"] = p.can, ["nade_point"] = p.nadePoint, ["np_left_time"] = NpLeft(p) },
			["UserData"] = UserData(p),
		};
	}

	// a home voice that played: the cat's voice collection keeps it
	static Dictionary<string, object> NadeVoice(Player p, int catId, int voiceId)
	{
		var c = p.cats.FirstOrDefault(k => k.catId == catId);
		if (c != null && Voices.Any(v => v.id == voiceId && v.needLv == -1) && !c.heard.Contains(voiceId)) c.heard.Add(voiceId);
		return new Dictionary<string, object> { ["voice_id"] = voiceId, ["chara_id"] = c != null ? CatDefOf(c.catId).chara : 0 };
	}

	static List<object> VoiceList(Cat c, bool forDetail, ICollection<int> fresh)
	{
		var d = CatDefOf(c.catId);
		var list = new List<object>();
		foreach (var v in Voices) {
			bool got = v.needLv == 0 || (v.needLv > 0 ? c.loveLv >= v.needLv : c.heard.Contains(v.id));
			if (!forDetail && !got) continue;
			list.Add(new Dictionary<string, object> {
				["cat_chara_id"] = d.chara, ["voice_id"] = v.id, ["category"] = v.category, ["serif"] = string.Format(v.line, c.name),
				["hint"] = v.hint, ["collected"] = got, ["release_type"] = v.releaseType, ["release_value"] = v.releaseValue,
				["new"] = fresh != null && fresh.Contains(v.id),
			});
		}
		foreach (var dr in Dresses) {
			bool got = c.worn.Contains(dr.id);
			if (!forDetail && !got) continue;
			list.Add(new Dictionary<string, object> {
				["cat_chara_id"] = d.chara, ["voice_id"] = dr.voiceId, ["category"] = 2, ["serif"] = dr.line,
				["hint"] = dr.name + "をプレゼントすると", ["collected"] = got, ["release_type"] = 2, ["release_value"] = dr.id,
				["new"] = fresh != null && fresh.Contains(dr.voiceId),
			});
		}
		return list;
	}

	// petting in the dress-up scene: a nade point becomes love exp; a full level goes up and may open voices
	static Dictionary<string, object> SuperNadenade(Player p, int catId)
	{
		var c = p.cats.FirstOrDefault(k => k.catId == catId);
		int up = 0;
		bool lvUp = false, release = false;
		var fresh = new List<int>();
		if (c != null && p.nadePoint > 0 && c.loveLv < MAX_LOVE_LV) {
			if (p.nadePoint == NP_MAX) p.npTime = Now();
			p.nadePoint--;
			p.exp++;
			up = NADE_LOVE_UP;
			c.loveExp += up;
			while (c.loveLv < MAX_LOVE_LV && c.loveExp >= LoveMax(c.loveLv)) {
				c.loveExp -= LoveMax(c.loveLv);
				c.loveLv++;
				lvUp = true;
				foreach (var v in Voices.Where(v => v.needLv == c.loveLv)) { release = true; fresh.Add(v.id); }
			}
			if (c.loveLv >= MAX_LOVE_LV) c.loveExp = LoveMax(MAX_LOVE_LV);
		}
		return new Dictionary<string, object> {
			["nadeStatus"] = new Dictionary<string, object> {
				["up_value"] = up, ["nade_point"] = p.nadePoint, ["np_left_time"] = NpLeft(p), ["lv_up"] = lvUp, ["voice_release"] = release,
				["cat_love_lv"] = c?.loveLv ?? 0, ["cat_love_exp_now"] = c?.loveExp ?? 0, ["cat_love_exp_max"] = LoveMax(c?.loveLv ?? 1),
				["UserVoiceData"] = c != null ? VoiceList(c, false, fresh) : new List<object>(),
			},
		};
	}

	// food on a food place: item 1 is free, 2 and 3 come from the stock
	static Dictionary<string, object> PutFood(Player p, int itemId, int placeId)
	{
		var place = Places(p).FirstOrDefault(pl => pl.id == placeId);
		string refuse = place.id == 0 || place.size != 3 ? "そこにはごはんを置けないにゃ"
			: itemId < 1 || itemId > 3 ? "そのごはんはないにゃ"
			: itemId != 1 && p.foodStock[itemId] <= 0 ? FoodNames[itemId] + "がないにゃ" : null;
		if (refuse == null) {
			if (itemId != 1) p.foodStock[itemId]--;
			p.foods.RemoveAll(f => f.placeId == placeId);
			p.foods.Add(new Food { placeId = placeId, itemId = itemId, putTime = Now() });
		}
		return new Dictionary<string, object> { ["success"] = refuse == null, ["message"] = refuse ?? FoodNames[itemId] + "を置いたにゃ", ["UserData"] = UserData(p) };
	}

	// an owned accessory on a place of its size (moved if it stood elsewhere)
	static Dictionary<string, object> PutAccessory(Player p, int accessoryId, int placeId)
	{
		var place = Places(p).FirstOrDefault(pl => pl.id == placeId);
		var def = Accessories.FirstOrDefault(d => d.id == accessoryId);
		string refuse = place.id == 0 || place.size == 3 ? "そこにはアクセサリを置けないにゃ"
			: def == null || !p.accessories.Contains(accessoryId) ? "そのアクセサリはもってないにゃ"
			: def.size != place.size ? (def.size == 1 ? "小さい場所に置いてほしいにゃ" : "大きい場所に置いてほしいにゃ") : null;
		if (refuse == null) {
			p.placed.RemoveAll(a => a.placeId == placeId || a.accessoryId == accessoryId);
			p.placed.Add(new PlacedAccessory { placeId = placeId, accessoryId = accessoryId });
		}
		return new Dictionary<string, object> { ["success"] = refuse == null, ["message"] = refuse ?? def.name + "を置いたにゃ" };
	}

	// ---- camera gacha ----

	static Dictionary<string, object> CameraGachaInit(Player p) => new Dictionary<string, object> {
		["UserData"] = UserData(p),
		["haveFishNum"] = p.goldBell, ["oneNeedFishNum"] = ONE_NEED_FISH,
		["haveSRTicketNum"] = p.srTicket, ["oneNeedSRTicketNum"] = ONE_NEED_SR_TICKET,
		["haveUserCatNum"] = OwnCatCount(p), ["userCatNumMax"] = CatCapacity(p),
		["rareGachaOneTitle"] = "おさかな" + ONE_NEED_FISH + "匹で1回撮影", ["rareGachaMultiTitle"] = "おさかな" + ONE_NEED_FISH * 5 + "匹で5回撮影",
		["bannerData"] = new List<object> {
			new Dictionary<string, object> { ["image_url"] = Environment.SERVER_API_URL + "banner/sr_camera.png", ["link_url"] = "http://www.studio.example/news/sr_camera" },
			new Dictionary<string, object> { ["image_url"] = Environment.SERVER_API_URL + "banner/dress.png", ["link_url"] = "http://www.studio.example/news/dress" },
		},
	};

	static readonly Random random = new Random();

	// a cat of the pool, one not yet owned when there is one; weights N 60, R 30, SR 10
	static CatDef Draw(Player p, bool onlySR)
	{
		var pool = Cats.Where(c => c.gacha && (!onlySR || c.rarity == 3)).ToList();
		var fresh = pool.Where(c => !p.cats.Any(k => k.catId == c.id)).ToList();
		if (fresh.Count > 0) pool = fresh;
		int[] weight = { 0, 60, 30, 10 };
		int roll = random.Next(pool.Sum(c => weight[c.rarity]));
		foreach (var c in pool) if ((roll -= weight[c.rarity]) < 0) return c;
		return pool[pool.Count - 1];
	}

	// a shot: spends fish (the gold bells) or an SR ticket and gives new cats; a cat already owned comes back
	// fonder. Too few fish or tickets, or no room for an SR cat (the client checks first): no cats
	static Dictionary<string, object> Gacha(Player p, bool sr, int count)
	{
		var cats = new List<object>();
		string refuse = sr ? (p.srTicket < ONE_NEED_SR_TICKET ? "SRチケットをもってないにゃ" : OwnCatCount(p) >= CatCapacity(p) ? "にゃんこがいっぱいにゃ" : null)
			: p.goldBell < ONE_NEED_FISH * count ? "おさかなが足りないにゃ" : null;
		if (refuse == null) {
			if (sr) p.srTicket -= ONE_NEED_SR_TICKET; else p.goldBell -= ONE_NEED_FISH * count;
			p.cameraTutorial = 1;
			for (int i = 0; i < count; i++) {
				var d = Draw(p, sr);
				var c = p.cats.FirstOrDefault(k => k.catId == d.id);
				if (c == null) p.cats.Add(c = NewCat(d.id));
				else if (c.loveLv < MAX_LOVE_LV) c.loveExp = Math.Min(c.loveExp + 5, LoveMax(c.loveLv) - 1);
				c.lastCame = Stamp();
				cats.Add(new Dictionary<string, object> {
					["cat_id"] = d.id, ["cat_chara_id"] = d.chara, ["cat_color"] = d.color, ["cat_rarity"] = d.rarity,
					["cat_name"] = c.name, ["cat_comment"] = d.comment, ["TexNum"] = TexNum(c), ["SizeType"] = d.sizeType, ["dress_id"] = c.dressId,
				});
			}
		}
		return new Dictionary<string, object> { ["success"] = refuse == null, ["message"] = refuse ?? string.Empty, ["catData"] = cats, ["UserData"] = UserData(p) };
	}

	static int TexNum(Cat c) => c.dressId > 0 ? 2 : 1;

	static Dictionary<string, object> NameCat(Player p, int catId, string name)
	{
		var check = Validate(name);
		var c = p.cats.FirstOrDefault(k => k.catId == catId);
		if (c == null) return new Dictionary<string, object> { ["success"] = false, ["detail"] = "そのねこはいないにゃ" };
		if ((bool)check["success"]) c.name = name.Trim();
		return check;
	}

	// the cats a camera can give: all gacha cats, or the SR ones; cameraColor 0 is every color; rank caps the rarity
	static Dictionary<string, object> GachaList(int color, int rank, bool onlySR) => new Dictionary<string, object> {
		["DataCamera"] = Cats.Where(c => c.gacha && (color == 0 || c.color == color) && (rank == 0 || c.rarity <= rank) && (!onlySR || c.rarity == 3))
			.Select(c => (object)new Dictionary<string, object> { ["cat_id"] = c.id, ["cat_name"] = c.name, ["cat_rarity"] = c.rarity }).ToList(),
	};

	static int SelfCameraLeft(Player p)
	{
		if (p.selfCameraDay != Today()) { p.selfCameraDay = Today(); p.selfCameraLeft = SELF_CAMERA_MAX; }
		return p.selfCameraLeft;
	}

	// the self camera: answers the shots left today, then uses one
	static Dictionary<string, object> CameraInit(Player p)
	{
		int left = SelfCameraLeft(p);
		if (left > 0) p.selfCameraLeft--;
		return new Dictionary<string, object> { ["selfCameraGachaNum"] = left, ["selfCameraGachaMax"] = SELF_CAMERA_MAX };
	}

	// ---- collection, dress ----

	static Dictionary<string, object> CollectionInit(Player p) => new Dictionary<string, object> {
		["userData"] = UserData(p),
		["collectionCatData"] = Cats.Select(d => {
			var c = p.cats.FirstOrDefault(k => k.catId == d.id);
			return (object)new Dictionary<string, object> {
				["cat_id"] = d.id, ["cat_name"] = c?.name ?? d.name, ["is_new"] = c != null && c.isNew ? 1 : 0,
				["last_update_time"] = c?.lastCame ?? string.Empty, ["cat_love_lv"] = c?.loveLv ?? 0,
			};
		}).ToList(),
	};

	static Dictionary<string, object> CatDetail(Player p, int catId)
	{
		var d = CatDefOf(catId) ?? Cats[0];
		var c = p.cats.FirstOrDefault(k => k.catId == d.id) ?? new Cat { catId = d.id, name = d.name, loveLv = 0 };
		c.isNew = false;
		return new Dictionary<string, object> {
			["cat_id"] = d.id, ["cat_chara_id"] = d.chara, ["cat_name"] = d.name, ["cat_sex"] = d.sex, ["cat_color"] = d.color,
			["cat_age"] = d.age, ["cat_birthday"] = d.birthday, ["cat_personal"] = d.personal, ["cat_hobby"] = d.hobby,
			["cat_talent"] = d.talent, ["cat_like"] = d.like, ["cat_hate"] = d.hate, ["cat_rarity"] = d.rarity, ["cast_name"] = d.cast,
			["house_cat_love_lv"] = d.rarity, ["user_cat_name"] = c.name, ["come_times"] = c.comeTimes,
			["played_accessories"] = c.played.Select(a => (object)new Dictionary<string, object> { ["accessory_id"] = a }).ToList(),
			["cat_love_lv"] = c.loveLv, ["cat_love_exp_now"] = c.loveExp, ["cat_love_exp_max"] = LoveMax(Math.Max(1, c.loveLv)),
			["voiceData"] = VoiceList(c, true, null),
			["dress_id"] = c.dressId, ["TexNum"] = TexNum(c), ["SizeType"] = d.sizeType,
		};
	}

	static object DressMap(int id)
	{
		var d = Dresses.First(x => x.id == id);
		return new Dictionary<string, object> { ["dress_id"] = d.id, ["dress_name"] = d.name, ["dress_info"] = d.info };
	}

	// presenting a dress (0: none) to a cat: the cat wears it, its dress voice opens and starts the scene
	static Dictionary<string, object> DressUp(Player p, int catId, int dressId)
	{
		var c = p.cats.FirstOrDefault(k => k.catId == catId);
		var fresh = new List<int>();
		var start = new Dictionary<string, object> { ["voice_id"] = 0, ["serif"] = string.Empty };
		if (c != null && (dressId == 0 || p.dresses.Contains(dressId))) {
			c.dressId = dressId;
			var dress = Dresses.FirstOrDefault(x => x.id == dressId);
			if (dress != null) {
				if (!c.worn.Contains(dressId)) { c.worn.Add(dressId); fresh.Add(dress.voiceId); }
				start = new Dictionary<string, object> { ["voice_id"] = dress.voiceId, ["serif"] = dress.line };
			} else {
				start = new Dictionary<string, object> { ["voice_id"] = 1, ["serif"] = string.Format(Voices[0].line, c.name) };
			}
		}
		return new Dictionary<string, object> {
			["UserData"] = UserData(p),
			["UserCatData"] = c != null ? CatMap(p, c, 0) : new Dictionary<string, object>(),
			["UserVoiceData"] = c != null ? VoiceList(c, false, fresh) : new List<object>(),
			["TexNum"] = c != null ? TexNum(c) : 1, ["SizeType"] = c != null ? CatDefOf(c.catId).sizeType : 2,
			["startVoiceData"] = start,
		};
	}

	// ---- house cat ----

	static Dictionary<string, object> HouseCatRegist(Player p, int catId)
	{
		var c = p.cats.FirstOrDefault(k => k.catId == catId);
		bool confirm = false;
		string refuse = c == null ? "そのねこはいないにゃ"
			: p.houseCats.Contains(catId) ? c.name + "はもう家猫にゃ"
			: c.loveLv < CatDefOf(catId).rarity ? "なかよしLv" + CatDefOf(catId).rarity + "になったら\\n家猫にできるにゃ" : null;
		if (refuse == null && p.houseCats.Count >= HouseSlots(p)) {
			confirm = true;
			refuse = "家猫がいっぱいにゃ\\nだれかと入れかえるにゃ？";
		}
		if (refuse == null) p.houseCats.Add(catId);
		return new Dictionary<string, object> {
			["success"] = refuse == null, ["is_confirm"] = confirm, ["message"] = refuse ?? c.name + "を家猫にしたにゃ！",
			["UserHouseCatData"] = HouseCatList(p),
		};
	}

	static Dictionary<string, object> HouseCatDelete(Player p, int catId)
	{
		var c = p.cats.FirstOrDefault(k => k.catId == catId);
		string refuse = catId == DOG_CAT_ID ? "ポチはずっと家猫にゃ"
			: c == null || !p.houseCats.Contains(catId) ? "そのねこは家猫じゃないにゃ" : null;
		if (refuse == null) p.houseCats.Remove(catId);
		return new Dictionary<string, object> {
			["success"] = refuse == null, ["message"] = refuse ?? c.name + "の家猫を解除したにゃ", ["UserHouseCatData"] = HouseCatList(p),
		};
	}

	// ---- invite, serial code, debug ----

	static Dictionary<string, object> InviteInfo(Player p) => new Dictionary<string, object> {
		["enableInputInviteCode"] = p.invitedBy.Length == 0, ["numPersonToBeInvited"] = INVITE_MAX,
		["invite_gift_type"] = 2, ["invite_gift_item_id"] = 1, ["invite_gift_item_num"] = INVITE_GIFT_FISH,
		["playerCode"] = Dotted(p.code), ["numPersonInvited"] = p.invitedCount,
		["input_invite_code_gift_type"] = 2, ["input_invite_code_gift_item_id"] = 1, ["input_invite_code_gift_item_num"] = INVITE_GIFT_FISH,
	};

	// another player's code (dots and spaces aside): both get the gift once
	Dictionary<string, object> InvitedBy(Player p, string code)
	{
		string digits = new string((code ?? string.Empty).Where(char.IsDigit).ToArray());
		var inviter = state.players.Values.FirstOrDefault(o => o.code == digits);
		bool known = inviter != null || digits == OTHER_PLAYER_CODE.Replace(".", string.Empty);
		string refuse = p.invitedBy.Length > 0 ? "招待コードはもう入力したにゃ"
			: digits == p.code ? "自分のコードは使えないにゃ"
			: !known ? "入力したコードが間違ってるにゃ" : null;
		if (refuse == null) {
			p.invitedBy = digits;
			GiveFish(p, INVITE_GIFT_FISH);
			if (inviter != null && inviter.invitedCount < INVITE_MAX) {
				inviter.invitedCount++;
				GiveFish(inviter, INVITE_GIFT_FISH);
			}
		}
		return new Dictionary<string, object> { ["success"] = refuse == null, ["message"] = refuse ?? "招待コードを受け付けたにゃ" };
	}

	Dictionary<string, object> SerialCode(Player p, string code)
	{
		code = (code ?? string.Empty).Trim().ToUpperInvariant();
		string refuse = code.Length == 0 ? "シリアルコードを入力してほしいにゃ"
			: !Serials.ContainsKey(code) ? "シリアルコードが間違ってるにゃ"
			: p.serials.Contains(code) ? "そのシリアルコードはもう使ったにゃ" : null;
		if (refuse != null) return new Dictionary<string, object> { ["success"] = false, ["message"] = refuse };
		var gift = Serials[code];
		p.serials.Add(code);
		p.bell += gift.bell;
		p.can += gift.can;
		if (gift.fish > 0) GiveFish(p, gift.fish);
		return new Dictionary<string, object> { ["success"] = true, ["message"] = gift.message };
	}

	static Dictionary<string, object> InsertRandomCat(Player p)
	{
		var fresh = Cats.Where(d => d.gacha && !p.cats.Any(k => k.catId == d.id)).ToList();
		if (fresh.Count == 0) return new Dictionary<string, object> { ["cat_id"] = 0, ["cat_name"] = string.Empty };
		var d = fresh[random.Next(fresh.Count)];
		p.cats.Add(NewCat(d.id));
		return new Dictionary<string, object> { ["cat_id"] = d.id, ["cat_name"] = d.name };
	}
}
