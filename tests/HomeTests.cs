/*
 * Tests the home scene of a returning player: what it shows on arrival, what tapping and swiping
 * its cats and spots does, and where its menu leads. Home creates the player, sends any extra
 * setup requests, then calls homeInit so the loaded home reflects them; AtHome waits until home is
 * built before anything is read. Spots and SpriteAt find spot objects by world position, which
 * tests match against HomeData's placeData to learn what sprite sits on a place. Choose picks an
 * item in the placing list, after which the next tapped spot receives it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Home shows the cats, spots and counts; petting, cans, food, accessories and the menus.
public class HomeTests {
	// a returning player's home, after the requests `extra` names (c, f, params)
	static void Home(params (string c, string f, string key, string value)[] extra) {
		GameRun.CreatePlayer("くろ");
		foreach (var r in extra) GameRun.Send(r.c, r.f, (r.key, r.value));
		// homeInit runs after the setup requests so the home that loads reads the new player and
		// purchases.
		LoadDataBase<HomeData>.Instance.homeInit();
		AtHome();
	}

	static void AtHome() {
		// Home counts as ready once its scene is loaded and the can label exists; two more frames
		// pass before tests read it.
		Assert.True(GameRun.WaitUntil(() => Application.loadedLevelName == "home" && Player.Find("canLabel") != null));
		Player.Wait(2);
	}

	/// <summary>
	/// World positions of every T, in the order FindObjectsOfType gives them; tests compare these
	/// arrays to placeData element by element.
	/// </summary>
	static Vector3[] Spots<T>() where T : Component {
		return UnityEngine.Object.FindObjectsOfType<T>().Select(s => s.transform.position).ToArray();
	}

	/// <summary>
	/// First throws when no T sits exactly at `at`; the result is the texture name of the spot's
	/// first SpriteRenderer sprite, or null when there is no renderer or sprite.
	/// </summary>
	static string SpriteAt<T>(Vector3 at) where T : Component {
		var spot = UnityEngine.Object.FindObjectsOfType<T>().First(s => s.transform.position == at);
		var sprite = spot.gameObject.GetComponents<SpriteRenderer>().FirstOrDefault()?.sprite;
		return sprite == null ? null : sprite.texture.name;
	}

	[Fact]
	public void HomeShowsTheCatsByNameTheSpotsOnTheirPlacesAndTheCounts() {
		using (var run = new GameRun()) {
			Home();
			var home = LoadDataBase<HomeData>.Instance;
			// Each visitor record is wrapped in a DBResult for typed reads.
			var cats = home.cameCatData.Select(d => new DBResult((IDictionary<string, object>)d)).ToList();
			Assert.Equal(2, cats.Count);
			foreach (var cat in cats) {
				// Each cat is found by its name; its picParent holds the CatHome, whose id and
				// world position must match the home answer.
				var shown = Player.Find(cat.getValue<string>("cat_name") + "/picParent").GetComponent<CatHome>();
				Assert.Equal(cat.getValue<int>("cat_id"), shown.catID);
				Assert.Equal(new Vector3(cat.getValue<float>("pos_x"), cat.getValue<float>("pos_y")), shown.transform.position);
			}
			// Places of sizeType 3 carry food spots and every other size carries accessory spots,
			// in placeData order.
			Assert.Equal(home.placeData.Where(p => p.sizeType == 3).Select(p => p.worldPos), Spots<homeRefillFoodSpot>());
			Assert.Equal(home.placeData.Where(p => p.sizeType != 3).Select(p => p.worldPos), Spots<homeAccessorySpot>());
			Assert.Equal("3100", GameRun.Label("bellLabel"));
			Assert.Equal("30", GameRun.Label("goldBellLabel"));
			Assert.Equal("0", GameRun.Label("canLabel"));
			Assert.Equal("5", GameRun.Label("nadePointPrefab/pointLabel"));
			Assert.Equal("0:00", GameRun.Label("nadePointPrefab/timeLabel"));
		}
	}

	[Fact]
	public void TappingACatOpensItsMenuAndPettingItPlaysItsVoiceOnceWithHearts() {
		using (var run = new GameRun()) {
			Home();
			// before the tutorial's step that leads home, a tapped cat opens nothing
			PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.MENU_TO_HOME), 0);
			Player.Tap("クロ/picParent");
			Assert.Null(Player.Find("shortCutMenu"));
			PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(TutorialState.MENU_TO_HOME), 1);
			Player.Tap("クロ/picParent");
			Assert.NotNull(Player.Find("shortCutMenu/buttonCollection"));
			Assert.NotNull(Player.Find("shortCutMenu/buttonDressList"));
			Assert.NotNull(Player.Find("shortCutMenu/buttonHouseCat"));
			Assert.Equal(2, LoadDataBase<HomeData>.Instance.cameCatData.Count);	// the house cat is not added to the visitors

			// Console output is captured for the swipe only, and restored even if the swipe
			// throws, to count the requests the game logs.
			var log = new StringWriter();
			var console = Console.Out;
			Console.SetOut(log);
			try { Player.Swipe("クロ/picParent", 100); } finally { Console.SetOut(console); }
			Assert.Equal("voice_00002_00002", UtilSound.getVoiceAudioSource(2).clip.name);
			// Exactly one logged line names nadeVoice, so one long swipe plays the voice once.
			Assert.Single(log.ToString().Split('\n'), l => l.Contains("api=nadeVoice"));
			Assert.Contains("voiceID:2 charaID:2", log.ToString());
			Assert.NotEmpty(UnityEngine.Object.FindObjectsOfType<NadeEffect>());
		}
	}

	[Fact]
	public void TheCanButtonHealsWithACanAndOffersTheShopWithNone() {
		using (var run = new GameRun()) {
			Home();
			Player.Tap("ミケ/ButtonUseCan");
			Assert.Equal("猫缶がないのにゃあ\n購入するにゃ？", GameRun.Label("confirmPopupPrefab/messageLabel"));
			Player.Tap("Button_yes");
			Assert.True(GameRun.WaitUntil(() => Application.loadedLevelName == "shop"));

			// Restart leaves the shop and starts again on the same saved state before Home runs
			// again.
			run.Restart();
			Home();
			// three cans from a serial code: a reload that keeps the scene shows them
			GameRun.Send("SerialCode", "sendSerialCode", ("serialCode", "NEKOKAN3"));
			LoadDataBase<HomeData>.Instance.homeReload();
			Assert.True(GameRun.WaitUntil(() => GameRun.Label("canLabel") == "3"));
			Player.Tap("ミケ/ButtonUseCan");
			Assert.Equal("猫缶を使って\nミケを回復するにゃ？", GameRun.Label("confirmPopupPrefab/messageLabel"));
			Player.Tap("Button_yes");
			// One can is used: 3 becomes 2.
			Assert.True(GameRun.WaitUntil(() => GameRun.Label("canLabel") == "2"));
			// The +5 text is given at most 5 frames to appear.
			Assert.True(GameRun.WaitUntil(() => Player.Find("loveUpText/Label") != null, 5));
			Assert.Equal("+5", GameRun.Label("loveUpText/Label"));
		}
	}

	// the home answer's newer information number shows its picture; a home with that number kept shows none
	[Fact]
	public void HomeShowsTheInformationPictureWhoseNumberIsNewerThanTheKeptOne() {
		using (var run = new GameRun()) {
			Home();
			// Re-finds the picture on each call, so it reads the rebuilt home's object after the
			// reload.
			UI2DSprite Picture() => Player.Find("HomeInformation/ui2DSprite").GetComponent<UI2DSprite>();
			Assert.True(GameRun.WaitUntil(() => Picture().sprite2D != null));
			// Storing the answer's number for id 2 under info_id_2 marks that picture as already
			// seen, so the reloaded home must show none.
			PlayerPrefs.SetInt("info_id_2", LoadDataBase<HomeData>.Instance.infoNoDataList.Single(i => i.id == 2).no);
			var old = Player.Find("HomeInformation");
			LoadDataBase<HomeData>.Instance.homeInit();
			// Waits until the old HomeInformation compares equal to null and a new one exists, so
			// home has rebuilt.
			Assert.True(GameRun.WaitUntil(() => old == null && Player.Find("HomeInformation") != null));
			// Ten frames give a picture time to load before its absence is asserted.
			Player.Wait(10);
			Assert.Null(Picture().sprite2D);
		}
	}

	[Fact]
	public void AFoodSpotStepsThroughTheFoodsPutsOneAndOffersTheShopForAnEmptyStock() {
		using (var run = new GameRun()) {
			Home();
			// The last food-sized place: empty before, and where the refilled food must show
			// after.
			var place = LoadDataBase<HomeData>.Instance.placeData.Last(p => p.sizeType == 3);
			Assert.Null(SpriteAt<homeRefillFoodSpot>(place.worldPos));
			Player.Tap("homeFoodSpot");
			Assert.Equal("かつおぶしを補充するにゃ？", GameRun.Label("refillDialogPrefab/messageLabel"));
			Assert.Equal("×10", GameRun.Label("refillDialogPrefab/countLabel"));
			// The dialog opened on the plain food with 10; Prev steps to the top grade with 0,
			// whose Yes only says there is no food.
			Player.Tap("buttonPrev");
			Assert.Equal("最高級かつおぶしを補充するにゃ？", GameRun.Label("refillDialogPrefab/messageLabel"));
			Assert.Equal("×0", GameRun.Label("refillDialogPrefab/countLabel"));
			Player.Tap("refillDialogPrefab/buttonYes");
			Assert.Equal("ごはんがないにゃ", GameRun.Label("popupDialog/titleLabel"));
			Player.Tap("popupDialog/button_type_IIE_HAI/buttonNo");
			Player.Tap("buttonPrev");
			Assert.Equal("高級かつおぶしを補充するにゃ？", GameRun.Label("refillDialogPrefab/messageLabel"));
			// The middle grade has 2; putting one leaves 1, as the stock check at the end
			// confirms.
			Assert.Equal("×2", GameRun.Label("refillDialogPrefab/countLabel"));
			Player.Tap("refillDialogPrefab/buttonYes");
			Assert.True(GameRun.WaitUntil(() => Player.Find("refillDialogPrefab") == null));
			AtHome();
			Assert.Equal("icon_food_002_01", SpriteAt<homeRefillFoodSpot>(place.worldPos));
			Assert.Equal(1, LoadDataBase<UserData>.Instance.status.GetHasCount((int)RandomReward.RewardType.Food, 2));
		}
	}

	// the menu's placing list; an item chosen there reloads home, whose next tapped spot puts it
	static void Choose(string item) {
		Player.Tap("ButtonToggleMenu");
		Player.Tap("buttonLayoutChange");
		Assert.True(GameRun.WaitUntil(() => Player.Find(item) != null));
		Player.Tap(item);
		// The item is gone once the list closes and home reloads.
		Assert.True(GameRun.WaitUntil(() => Player.Find(item) == null));
		AtHome();
	}

	[Fact]
	public void AFoodChosenInThePlacingListGoesOnTheFoodSpotTappedNext() {
		using (var run = new GameRun()) {
			Home();
			Choose("accessoryScrollItemFood002");
			Player.Tap("homeFoodSpot");
			Assert.True(GameRun.WaitUntil(() => LoadDataBase<HomeData>.Instance.foodData.Any(f => f.itemId == 2)));
			AtHome();
			// The place the food went to is looked up from foodData rather than assumed.
			var place = LoadDataBase<HomeData>.Instance.foodData.Single(f => f.itemId == 2).placeId;
			Assert.Equal("icon_food_002_01", SpriteAt<homeRefillFoodSpot>(LoadDataBase<HomeData>.Instance.placeData.Single(p => p.placeId == place).worldPos));
			Assert.Equal(1, LoadDataBase<UserData>.Instance.status.GetHasCount((int)RandomReward.RewardType.Food, 2));
		}
	}

	[Fact]
	public void AnAccessoryChosenInThePlacingListGoesOnTheSpotTappedNextAndOnlyThen() {
		using (var run = new GameRun()) {
			Home(("Shop", "buyItem", "payment_id", "8"));	// a 毛糸玉 beside the first ボール
			// A spot tapped before anything is chosen puts nothing.
			Player.Tap("smallAccessorySpot");
			Player.Wait(10);
			Assert.Empty(LoadDataBase<HomeData>.Instance.accessoryData);
			Choose("accessoryScrollItemAccessory002");	// newest first: the ボール
			Player.Tap("smallAccessorySpot");
			Assert.True(GameRun.WaitUntil(() => LoadDataBase<HomeData>.Instance.accessoryData.Length == 1));
			AtHome();
			var put = LoadDataBase<HomeData>.Instance.accessoryData[0];
			// Accessory id 3 is the ボール, the newest owned.
			Assert.Equal(3, put.accessory_id);
			Assert.Equal("accessory_00003", SpriteAt<homeAccessorySpot>(LoadDataBase<HomeData>.Instance.placeData.Single(p => p.placeId == put.placeId).worldPos));
		}
	}

	// the placing list's accessories, top down, by their icons' accessory ids
	static string Order() {
		// For list positions 1 to 3, reads each icon's texture name after its last underscore
		// without leading zeros: accessory_00003 gives "3". A missing item or texture gives an
		// empty entry.
		return string.Join(" ", Enumerable.Range(1, 3).Select(i =>
			Player.Find("accessoryScrollItemAccessory" + i.fillZero(3) + "/item")?.GetComponent<UI2DSprite>().sprite2D?.texture?.name.Split('_').Last().TrimStart('0')));
	}

	[Fact]
	public void ThePlacingListSortsTheAccessoriesAsTheSortMenuChooses() {
		using (var run = new GameRun()) {
			// owned in this order: ボール (id 3, rarity 2), 毛糸玉 (1, rarity 1), キャットタワー (2, rarity 3)
			Home(("Shop", "buyItem", "payment_id", "8"), ("Shop", "buyItem", "payment_id", "9"));
			Player.Tap("ButtonToggleMenu");
			Player.Tap("buttonLayoutChange");
			// Owned oldest first: ボール 3 (rarity 2), 毛糸玉 1 (rarity 1), キャットタワー 2 (rarity 3). Newest
			// first gives "2 1 3", oldest first "3 1 2", rarity high to low "2 3 1", low to high
			// "1 3 2", by id "1 2 3".
			foreach (var (sort, order) in new[] { ("", "2 1 3"), ("buttonCreateAsc", "3 1 2"), ("buttonRarityDesc", "2 3 1"),
					("buttonRarityAsc", "1 3 2"), ("buttonAccessoryId", "1 2 3"), ("buttonCreateDesc", "2 1 3") }) {
				if (sort != "") {
					Player.Wait(10);	// the sort button takes a touch again after a tenth of a second
					Player.Tap("sortButton");
					Player.Tap(sort);
				}
				// The sort button's name is the failure message, so a failing row is named.
				Assert.True(GameRun.WaitUntil(() => Order() == order), sort);
			}
		}
	}

	[Fact]
	public void TheMenuToggleOpensAndClosesTheMenuWhoseButtonsStartTheirLoaders() {
		using (var run = new GameRun()) {
			Home();
			Player.Tap("ButtonToggleMenu");
			Assert.NotNull(Player.Find("menuWindow"));
			Player.Tap("ButtonToggleMenu");
			Player.Wait(1);
			Assert.Null(Player.Find("menuWindow"));
			// the album scene's code is not in the project: nothing leads back from it
			foreach (var scene in new[] { "collection", "houseCat", "album" }) {
				Player.Tap("ButtonToggleMenu");
				// The button name is the scene name with its first letter upper-cased: collection
				// gives buttonCollection.
				Player.Tap("menuWindow/button" + char.ToUpper(scene[0]) + scene.Substring(1));
				// Each scene counts as reached once its "<scene>Main" object exists.
				Assert.True(GameRun.WaitUntil(() => Application.loadedLevelName == scene && GameObject.Find(scene + "Main") != null));
				if (scene == "album") break;
				// Home is reloaded by homeInit before the next menu entry is opened.
				LoadDataBase<HomeData>.Instance.homeInit();
				AtHome();
			}
		}
	}
}
