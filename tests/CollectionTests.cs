using System.Linq;
using UnityEngine;
using Xunit;

// The collection and a cat's detail with its Live2D model; presenting a dress and petting the dressed cat.
public class CollectionTests {
	// a returning player (ミケ, クロ and ポチ, one dress, 5 nade points) at home
	static void Home(GameRun run) {
		GameRun.CreatePlayer();
		run.StartAgain();
	}

	// the scene's model once it has loaded its textures, moc and motions
	static SimpleModel Model(string scene) {
		SimpleModel model = null;
		// model is set inside the condition, so the wait both finds and returns it.
		Assert.True(GameRun.WaitUntil(() => Application.loadedLevelName == scene && (model = Object.FindObjectsOfType<SimpleModel>().FirstOrDefault()) != null));
		return model;
	}

	static string Voice() => UtilSound.getVoiceAudioSource(1).clip.name;

	[Fact]
	public void CollectionListsTheCatsAndTheDetailShowsModelLoveProfileAndVoices() {
		using (var run = new GameRun()) {
			Home(run);
			Player.Tap("ButtonToggleMenu");
			Player.Tap("buttonCollection");
			Assert.True(GameRun.WaitUntil(() => Object.FindObjectsOfType<CollectionScrollCatItem>().Length > 0));
			var names = Object.FindObjectsOfType<CollectionScrollCatItem>().Select(i => i.transform.Find("nameLabel").GetComponent<UILabel>().text).ToList();
			Assert.Equal(new[] { "ミケ", "クロ", "ポチ" }, names.Take(3));
			// Past the three owned cats every entry is unnamed.
			Assert.All(names.Skip(3), n => Assert.Equal("???", n));

			Player.Tap("ミケ");
			var model = Model("collectionCatDetail");
			// All seven motions must be loaded before their names are compared with mtnNameList,
			// in its order.
			Assert.True(GameRun.WaitUntil(() => model.mtn != null && model.mtn.Count == 7 && model.mtn.All(m => m != null)));
			Assert.Equal(SimpleModel.mtnNameList, model.mtn.Select(m => m.name));
			Assert.Equal("model", model.moc.name);
			Assert.Equal("texture_00", Assert.Single(model.tex).name);
			Assert.Equal("ミケ", GameRun.Label("sceneNamelabel"));
			Assert.Equal("0/10", GameRun.Label("loveStr"));
			// number3's sprite is the level digit: num1 for Lv1 at 0/10.
			Assert.Equal("num1", Player.Find("LvNum/number3").GetComponent<UI2DSprite>().sprite2D.name);

			Player.Tap("buttonProfile");
			Player.Wait(1);
			Assert.Equal("ねこ山みけ子", GameRun.Label("profilePlate/castNameLabel"));
			Assert.Equal("02月22日", GameRun.Label("profilePlate/birthDayLabel"));

			// the voice list opens with the profile still up
			Player.Tap("buttonVoice");
			Player.Wait(1);
			Assert.Equal("あいさつ", GameRun.Label("categoryNameLabel"));
			Player.Tap("buttonClose");
			Player.Wait(1);
			Assert.Null(Player.Find("profilePlate"));
			var serifs = Object.FindObjectsOfType<VoiceScrollItem>().Select(i => i.transform.Find("serifLabel").GetComponent<UILabel>().text).ToList();
			Assert.Contains("あたま、もっとなでてにゃ", serifs);
			Assert.Contains("なかよしLv2", serifs);		// not yet heard: its hint

			Player.Tap("ミケだにゃ。よろしくにゃ！");
			Player.Wait(1);
			Assert.Equal("voice_00001_00001", Voice());
			Assert.Equal("ミケだにゃ。よろしくにゃ！", GameRun.Label("textWindow/Label"));
			Assert.Null(Player.Find("categoryNameLabel"));		// the voice window waits for the line's end
			// 200 leaves room for the whole line to play.
			Assert.True(GameRun.WaitUntil(() => Object.FindObjectsOfType<CatVoiceListWindow>().Length > 0, 200));
		}
	}

	[Fact]
	public void PresentedDressStartsTheDressUpWhosePettingSpendsNadePointsForLove() {
		using (var run = new GameRun()) {
			Home(run);
			Player.Tap("ミケ/picParent");
			Player.Tap("buttonDressList");
			Assert.True(GameRun.WaitUntil(() => Object.FindObjectsOfType<DressScrollItem>().Length > 0));
			Player.Tap("セーラー服");
			Assert.Equal("ミケに\n「セーラー服」を\nプレゼントするにゃ？", GameRun.Label("confirmDressDialog/messageLabel"));
			Player.Tap("buttonYes");

			// the dress's voice starts with the model (its line closes with the blank voice at once)
			Model("dressUp");
			// The voice source may not exist yet when the model does.
			Assert.True(GameRun.WaitUntil(() => UtilSound.getVoiceAudioSource(1) != null));
			Assert.Equal("voice_00001_00201", Voice());

			Player.Tap("hitHead");
			Assert.True(GameRun.WaitUntil(() => Voice() == "voice_00001_00101"));		// あたま、もっとなでてにゃ

			// each superNadenade spends a point for 5 exp: Lv1 0/10 -> Lv2 after two
			Player.Swipe("hitHead", 170);
			// 5 - 2 = 3 points; the 10 exp fill Lv1's 0/10, so the bar restarts at 0/20 for Lv2.
			Assert.True(GameRun.WaitUntil(() => GameRun.Label("pointLabel") == "3"));
			Assert.Equal("0/20", GameRun.Label("loveStr"));
			Assert.Equal("num2", Player.Find("LvNum/number3").GetComponent<UI2DSprite>().sprite2D.name);
			Assert.NotNull(Player.Find("lvUpEffect"));
			// The timer runs once points are under the full 5: just under 5:00, or 5:00 itself.
			Assert.Matches("^(4:|5:00)", GameRun.Label("timeLabel"));	// the recovery timer runs

			// with no points left petting goes on: the answer's zero, no love, small hearts
			Assert.True(GameRun.WaitUntil(() => { Player.Swipe("hitHead", 30); return GameRun.Label("pointLabel") == "0"; }, 20));
			// The earlier answer is kept so the zero-point swipe's new one can be told apart.
			var answer = LoadDataBase<Live2dCatData>.Instance.catVoiceData;
			Player.Swipe("hitHead", 90);
			Assert.True(GameRun.WaitUntil(() => LoadDataBase<Live2dCatData>.Instance.catVoiceData != answer));
			Assert.Equal("0", GameRun.Label("pointLabel"));
			// Still 15/20: no points, no love.
			Assert.Equal("15/20", GameRun.Label("loveStr"));
			Assert.Equal(0.2f, Player.Find("heartPrefab").transform.localScale.x, 3);
		}
	}
}
