using UnityEngine;
using Xunit;

// Jobs 21 and 22: the first-run tutorial, kept in PlayerPrefs; the debug request insertRandomCat.
public class TutorialTests {
	// a player made on the server, then the app started again and the start button tapped: home
	static void Home(GameRun run, bool newPlayer) {
		GameRun.CreatePlayer();
		if (newPlayer) SceneBase.clearTutorialPlayerPrefs();
		ToHome(run);
	}

	static void ToHome(GameRun run) {
		run.StartAgain();
		Player.Wait(3);
	}

	static bool Done(TutorialState state) => PlayerPrefs.GetInt(Tutorial.getPlayerPrefsString(state)) == 1;

	[Fact]
	public void ANewPlayersHomeWalksTheTutorialStepByStepOnItsTargetsAndKeepsEachStep() {
		using (var run = new GameRun()) {
			Home(run, true);
			Assert.Equal("おうちににゃんこを呼ぶのにゃ！", GameRun.Label("dialogPrefab/messageLabel"));
			Assert.Equal("Button_ok", Util.enableColiderName);

			// another touch than the step's target neither ends the step nor pets a cat
			Player.Swipe("picParent", 200);
			Assert.Null(Player.Find("heartPrefab"));
			Assert.False(Done(TutorialState.TUTORIAL_START));

			Player.Tap("Button_ok");
			Player.Wait(5);
			Assert.True(Done(TutorialState.TUTORIAL_START));
			Assert.Contains("メニューを押すのにゃ", GameRun.Label("dialogPrefab/messageLabel"));
			Assert.Equal("buttonSprite", Util.enableColiderName);

			Player.Tap("ButtonToggleMenu");
			Player.Wait(5);
			Assert.True(Done(TutorialState.FOOD_START));
			Assert.NotNull(Player.Find("CatSecondMenu"));
			Assert.Equal("buttonLayoutChange", Util.enableColiderName);

			// the app again: the steps done stay done, the next one shows
			ToHome(run);
			Assert.Contains("アクセ背景ボタン", GameRun.Label("dialogPrefab/messageLabel"));

			// a player who finished it sees none; clearTutorialPlayerPrefs starts it over
			foreach (TutorialState s in System.Enum.GetValues(typeof(TutorialState))) PlayerPrefs.SetInt(Tutorial.getPlayerPrefsString(s), 1);
			ToHome(run);
			Assert.Null(Player.Find("Tutorial"));
			SceneBase.clearTutorialPlayerPrefs();
			ToHome(run);
			Assert.Equal("おうちににゃんこを呼ぶのにゃ！", GameRun.Label("dialogPrefab/messageLabel"));
		}
	}

	[Fact]
	public void InsertRandomCatSendsTheRequestAndTheNextHomeHasOneCatMore() {
		using (var run = new GameRun()) {
			Home(run, false);
			int cats = Object.FindObjectsOfType<CatHome>().Length;
			LoadDataBase<DebugData>.Instance.InsertRandomCat();
			Player.Wait(60);
			LoadDataBase<HomeData>.Instance.homeInit();
			Player.Wait(5);
			GameRun.WaitUntil(() => Player.Find("HomeMain") != null && Object.FindObjectsOfType<CatHome>().Length == cats + 1);
			Assert.Equal(cats + 1, Object.FindObjectsOfType<CatHome>().Length);
		}
	}
}
