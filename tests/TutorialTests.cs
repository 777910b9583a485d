/*
 * Walks a new player through the tutorial in the real scenes and checks that each step's
 * completion is kept in PlayerPrefs. Home makes a player, clears the tutorial prefs when a new
 * player is wanted, and restarts into home. The walk table pairs each TutorialState with the
 * touches that end it and a snippet of its dialog. The main test replays the table, then restarts
 * to confirm the tutorial stays finished until clearTutorialPlayerPrefs; a second test sends
 * InsertRandomCat and compares CatHome counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The first-run tutorial, kept in PlayerPrefs; the debug request insertRandomCat.
public class TutorialTests {
	// a player made on the server, then the app started again and the start button tapped: home
	static void Home(GameRun run, bool newPlayer) {
		GameRun.CreatePlayer();
		// Clearing the kept steps is what makes home open on the first tutorial step.
		if (newPlayer) SceneBase.clearTutorialPlayerPrefs();
		ToHome(run);
	}

	static void ToHome(GameRun run) {
		run.StartAgain();
		Player.Wait(3);
	}

	/// <summary>
	/// A step counts as kept when its PlayerPrefs key, named by getPlayerPrefsString, holds 1; a
	/// missing key reads as 0.
	/// </summary>
	static bool Done(TutorialState state) => PlayerPrefs.GetInt(Tutorial.getPlayerPrefsString(state)) == 1;

	// the walk: each step's touch on its target, as the example takes it, and its dialog's words; a step NONE is a touch
	// between steps
	static readonly (TutorialState step, string command, string says)[] walk = {
		(TutorialState.TUTORIAL_START, "tap Button_ok", "おうちににゃんこを呼ぶのにゃ！"),
		(TutorialState.FOOD_START, "tap buttonSprite", "メニューを押すのにゃ"),
		(TutorialState.MENU_TO_PUT_FOOD, "tap buttonLayoutChange", "アクセ背景ボタン"),
		(TutorialState.SELECT_FOOD, "tap accessoryScrollItemFood001", "「かつおぶし」が"),
		(TutorialState.PUT_FOOD, "tap homeFoodSpot", "えさ置き場"),
		(TutorialState.PUT_FOOD_FINISH, "tap buttonSprite", "置けたにゃ"),
		(TutorialState.MENU_TO_BUY_ACCESSORY, "tap buttonShop", "かいものボタン"),
		(TutorialState.SELECT_BUY_ACCESSORY, "tap ShopScrollAccessory001", "「リボン」を買う"),
		(TutorialState.BUY_COMFIRM_ACCESSORY, "tap shopConfirmDialog/buttonYes", null),
		(TutorialState.NONE, "tap completeDialog/buttonYes", null),
		(TutorialState.BUY_ACCESSORY_FINISH, "tap buttonSprite", "買えたにゃ"),
		(TutorialState.NONE, "tap menuWindow/buttonHome", null),
		(TutorialState.MENU_TO_PUT_ACCESSORY, "tap buttonSprite\ntap buttonLayoutChange", "アクセ背景ボタン"),
		(TutorialState.SELECT_PUT_ACCESSORY, "tap accessoryScrollItemAccessory001", "遊びに来るにゃんこ"),
		(TutorialState.PUT_ACCESSORY, "tap smallAccessorySpot", "好きな場所"),
		(TutorialState.CAME_CAT, "tap Button_ok", "にゃんこが来るのにゃ"),
		(TutorialState.NADE_START, "swipe リーリヤ/picParent 120", "リーリヤちゃんなのにゃ"),
		(TutorialState.DRESSUP_START, "tap buttonSprite", "衣装を買いに"),
		(TutorialState.MENU_TO_BUY_DRESS, "tap buttonShop", "かいものボタン"),
		(TutorialState.SELECT_BUY_DRESS, "tap ShopScrollDress001", "「いつもの服」を買う"),
		(TutorialState.BUY_COMFIRM_DRESS, "tap shopConfirmDialog/buttonYes", null),
		(TutorialState.NONE, "tap completeDialog/buttonYes", null),
		(TutorialState.BUY_DRESS_FINISH, "tap buttonSprite", "着てもらうにゃ"),
		(TutorialState.NONE, "tap menuWindow/buttonHome", null),
		(TutorialState.MENU_TO_DRESSUP, "tap buttonSprite\ntap buttonDress", "きせかえボタン"),
		(TutorialState.SELECT_DRESSUP_CAT, "tap homeSelectCursor", "リーリヤちゃんをタップ"),
		(TutorialState.SELECT_USE_DRESS, "tap ScrollDress001", "「いつもの服」を選ぶ"),
		(TutorialState.USE_DRESS_CONFIRM, "tap confirmDressDialog/buttonYes", null),
		(TutorialState.SUPER_NADENADE_START, "tap Button_ok", "スーパーなでなで"),
		(TutorialState.NADE_POINT, "tap Button_ok", "なでポイント"),
		(TutorialState.NADENADE, "swipe hitHead 200", "頭をなでなで"),
		(TutorialState.LOVE_LV_UP, "tap Button_ok", "なつきレベルがあがった"),
		(TutorialState.NADE_POINT_HEAL, "tap Button_ok", "５分ごとに回復"),
		(TutorialState.CAN_HEAL, "tap Button_ok", "猫缶でも回復"),
		(TutorialState.SUPER_NADENADE_FINISH, "tap buttonSprite", "「家猫」にする"),
		(TutorialState.MENU_TO_HOME, "tap buttonHome", "ホームボタン"),
		(TutorialState.HOMECAT_START, "tap リーリヤ/picParent", "リーリヤちゃんをタップ"),
		(TutorialState.HOMECAT_SELECT_BUTTON, "tap buttonHouseCat", "家猫ボタン"),
		(TutorialState.HOMECAT_FINISH, "tap button_type_OK/buttonYes", null),
		(TutorialState.TUTORIAL_FINISH, "tap Button_ok", "家猫にゃあ"),
	};

	[Fact]
	public void ANewPlayerWalksTheTutorialStepByStepOnItsTargetsToItsFinishThenTheCatMenusOpen() {
		using (var run = new GameRun()) {
			Home(run, true);
			// another touch than the step's target neither ends the step nor pets a cat
			Player.Swipe("picParent", 200);
			Assert.Null(Player.Find("heartPrefab"));
			Assert.False(Done(TutorialState.TUTORIAL_START));

			foreach (var (step, command, says) in walk) {
				// (once the scene has loaded: the loading screen takes no touch)
				Assert.True(GameRun.WaitUntil(() => !SceneBase.moving && (step == TutorialState.NONE ? Player.Find(command.Split(' ')[1]) != null : Tutorial.tutorialSts == step)), step + " " + command);
				if (says != null) {
					Assert.Contains(says, GameRun.Label("dialogPrefab/messageLabel"));
					// the player reads the dialog and closes it
					if (!command.EndsWith("Button_ok")) Player.Tap("dialogPrefab/Button_ok");
				}
				// Rows with two lines, such as tap buttonSprite then tap buttonLayoutChange, send
				// both in order.
				foreach (var line in command.Split('\n')) Player.Command(line);
				// NONE rows have no state to wait on; the message names the step whose state never
				// turned true.
				Assert.True(step == TutorialState.NONE || GameRun.WaitUntil(() => Tutorial.getState(step)), step + " not done");
			}
			// Every state but NONE must have its key at 1 once the walk ends, so the table has to
			// cover them all.
			Assert.All(System.Enum.GetValues(typeof(TutorialState)).Cast<TutorialState>().Where(s => s != TutorialState.NONE), s => Assert.True(Done(s), s + " not kept"));

			// the app again: no step, and a cat's menu opens as for any player; clearTutorialPlayerPrefs starts it over
			ToHome(run);
			Assert.Null(Player.Find("Tutorial"));
			Player.Tap("ミケ/picParent");
			Assert.NotNull(Player.Find("HomeCatSelectShortCutMenu"));
			SceneBase.clearTutorialPlayerPrefs();
			ToHome(run);
			// After clearing, the restart shows the first step's dialog again.
			Assert.Equal("おうちににゃんこを呼ぶのにゃ！", GameRun.Label("dialogPrefab/messageLabel"));
		}
	}

	[Fact]
	public void InsertRandomCatSendsTheRequestAndTheNextHomeHasOneCatMore() {
		using (var run = new GameRun()) {
			Home(run, false);
			// Counted before the request, so the reloaded home can be compared against it.
			int cats = Object.FindObjectsOfType<CatHome>().Length;
			LoadDataBase<DebugData>.Instance.InsertRandomCat();
			Player.Wait(60);
			LoadDataBase<HomeData>.Instance.homeInit();
			Player.Wait(5);
			// The wait's result is not asserted; the next line checks the count itself.
			GameRun.WaitUntil(() => Player.Find("HomeMain") != null && Object.FindObjectsOfType<CatHome>().Length == cats + 1);
			Assert.Equal(cats + 1, Object.FindObjectsOfType<CatHome>().Length);
		}
	}
}
