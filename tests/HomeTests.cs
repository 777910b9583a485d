using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 4 to 7: home shows the cats, spots and counts; petting, cans, food, accessories and the menus.
public class HomeTests {
	// a returning player's home, after the requests `extra` names (c, f, params)
	static void Home(params (string c, string f, string key, string value)[] extra) {
		GameRun.CreatePlayer("くろ");
		foreach (var r in extra) GameRun.Send(r.c, r.f, (r.key, r.value));
		LoadDataBase<HomeData>.Instance.homeInit();
		AtHome();
	}

	static void AtHome() {
		Assert.True(GameRun.WaitUntil(() => Application.loadedLevelName == "home" && Player.Find("canLabel") != null));
		Player.Wait(2);
	}

	static Vector3[] Spots<T>() where T : Component {
		return UnityEngine.Object.FindObjectsOfType<T>().Select(s => s.transform.position).ToArray();
	}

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
			var cats = home.cameCatData.Select(d => new DBResult((IDictionary<string, object>)d)).ToList();
			Assert.Equal(2, cats.Count);
			foreach (var cat in cats) {
				var shown = Player.Find(cat.getValue<string>("cat_name") + "/picParent").GetComponent<CatHome>();
				Assert.Equal(cat.getValue<int>("cat_id"), shown.catID);
				Assert.Equal(new Vector3(cat.getValue<float>("pos_x"), cat.getValue<float>("pos_y")), shown.transform.position);
			}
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

			var log = new StringWriter();
			var console = Console.Out;
			Console.SetOut(log);
			try { Player.Swipe("クロ/picParent", 100); } finally { Console.SetOut(console); }
			Assert.Equal("voice_00002_00002", UtilSound.getVoiceAudioSource(2).clip.name);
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

			run.Restart();
			Home(("SerialCode", "sendSerialCode", "serialCode", "NEKOKAN3"));
			Assert.Equal("3", GameRun.Label("canLabel"));
			Player.Tap("ミケ/ButtonUseCan");
			Assert.Equal("猫缶を使って\nミケを回復するにゃ？", GameRun.Label("confirmPopupPrefab/messageLabel"));
			Player.Tap("Button_yes");
			Assert.True(GameRun.WaitUntil(() => GameRun.Label("canLabel") == "2"));
			Assert.True(GameRun.WaitUntil(() => Player.Find("loveUpText/Label") != null, 5));
			Assert.Equal("+5", GameRun.Label("loveUpText/Label"));
		}
	}

	[Fact]
	public void AFoodSpotStepsThroughTheFoodsPutsOneAndOffersTheShopForAnEmptyStock() {
		using (var run = new GameRun()) {
			Home();
			var place = LoadDataBase<HomeData>.Instance.placeData.Last(p => p.sizeType == 3);
			Assert.Null(SpriteAt<homeRefillFoodSpot>(place.worldPos));
			Player.Tap("homeFoodSpot");
			Assert.Equal("かつおぶしを補充するにゃ？", GameRun.Label("refillDialogPrefab/messageLabel"));
			Assert.Equal("×10", GameRun.Label("refillDialogPrefab/countLabel"));
			Player.Tap("buttonPrev");
			Assert.Equal("最高級かつおぶしを補充するにゃ？", GameRun.Label("refillDialogPrefab/messageLabel"));
			Assert.Equal("×0", GameRun.Label("refillDialogPrefab/countLabel"));
			Player.Tap("refillDialogPrefab/buttonYes");
			Assert.Equal("ごはんがないにゃ", GameRun.Label("popupDialog/titleLabel"));
			Player.Tap("popupDialog/button_type_IIE_HAI/buttonNo");
			Player.Tap("buttonPrev");
			Assert.Equal("高級かつおぶしを補充するにゃ？", GameRun.Label("refillDialogPrefab/messageLabel"));
			Assert.Equal("×2", GameRun.Label("refillDialogPrefab/countLabel"));
			Player.Tap("refillDialogPrefab/buttonYes");
			Assert.True(GameRun.WaitUntil(() => Player.Find("refillDialogPrefab") == null));
			AtHome();
			Assert.Equal("icon_food_002_01", SpriteAt<homeRefillFoodSpot>(place.worldPos));
			Assert.Equal(1, LoadDataBase<UserData>.Instance.status.GetHasCount((int)RandomReward.RewardType.Food, 2));
		}
	}

	[Fact]
	public void AnAccessorySpotPutsAnAccessoryThatTheReloadedHomeShows() {
		using (var run = new GameRun()) {
			Home();
			var place = LoadDataBase<HomeData>.Instance.placeData.Last(p => p.sizeType == 1);
			Assert.Null(SpriteAt<homeAccessorySpot>(place.worldPos));
			Player.Tap("smallAccessorySpot");
			Assert.True(GameRun.WaitUntil(() => LoadDataBase<HomeData>.Instance.accessoryData.Length == 1));
			AtHome();
			var put = LoadDataBase<HomeData>.Instance.accessoryData[0];
			Assert.Equal(place.placeId, put.placeId);
			Assert.Equal("accessory_" + put.accessory_id.fillZero(5), SpriteAt<homeAccessorySpot>(place.worldPos));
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
				Player.Tap("menuWindow/button" + char.ToUpper(scene[0]) + scene.Substring(1));
				Assert.True(GameRun.WaitUntil(() => Application.loadedLevelName == scene && GameObject.Find(scene + "Main") != null));
				if (scene == "album") break;
				LoadDataBase<HomeData>.Instance.homeInit();
				AtHome();
			}
		}
	}
}
