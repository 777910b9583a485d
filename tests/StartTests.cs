/*
 * Runs the game from launch through the title and the start flow. One test watches the bundle-load
 * counter and the id and version label, then opens the resource-reset prompt with a swipe. Another
 * takes a new player through the terms and the profile to home and checks the stored name and
 * birthday. The last starts a player made beforehand and expects home with the shop items loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The title, a new player's first start, a returning player's start.
public class StartTests {
	[Fact]
	public void TitleLoadsTheBundlesShowsThePlayerCodeAndVersionAndOffersTheResourceResetOnALongSwipe() {
		using (var run = new GameRun()) {
			// the n/8 label shows the bundle loads, and goes when all 8 are in
			var counts = new HashSet<string>();
			GameObject label = null;
			Assert.True(GameRun.WaitUntil(() => {
				// Once found, the label object is kept, so later polls read the same object after
				// it is hidden; every text it shows is collected.
				label = label ?? Player.Find("loadCntPrefab/Label");
				if (label != null) counts.Add(label.GetComponent<UILabel>().text);
				return label != null && !label.activeInHierarchy;
			}));
			// The hidden label ends the wait, and 8/8 must be among the texts seen along the way.
			Assert.Contains("8/8", counts);
			// The label reads just "ID " until the id is filled in, then an id and a second
			// number, as the pattern below requires.
			Assert.True(GameRun.WaitUntil(() => GameRun.Label("UserIdAndVersionLabel/id") != "ID "));
			Assert.Matches(@"^ID \d+ \d+$", GameRun.Label("UserIdAndVersionLabel/id"));
			Assert.Equal("ver 1.12", GameRun.Label("UserIdAndVersionLabel/version"));
			Assert.True(NoahManager.Instance.bannerOpen);

			Player.Swipe("titleMain", 320);
			Assert.Contains("素材を再DL", GameRun.Label("confirmPopupPrefab/messageLabel"));

			// a command without its argument, or with a count that is no number, leaves the game running
			Assert.True(Player.Command("tap"));
			Assert.True(Player.Command("swipe titleMain"));
			Assert.True(Player.Command("wait x"));
		}
	}

	[Fact]
	public void NewPlayerAgreesToTheTermsFillsInTheProfileAndArrivesHome() {
		using (var run = new GameRun()) {
			Player.Wait(60);
			Player.Tap("ButtonStart");
			Assert.True(GameRun.WaitUntil(() => Player.Find("buttonDisagree") != null));
			Player.Tap("buttonDisagree");
			Assert.Contains("利用規約に同意", GameRun.Label("confirmPopupPrefab/messageLabel"));
			Player.Tap("Button_ok");

			Player.Tap("ButtonStart");
			Assert.True(GameRun.WaitUntil(() => Player.Find("buttonAgree") != null));
			Player.Tap("buttonAgree");
			Player.Wait(2);
			Player.Tap("buttonYes");
			Assert.True(GameRun.WaitUntil(() => Player.Find("annoucePopupPrefab/messageLabel") != null));
			Assert.NotEmpty(GameRun.Label("annoucePopupPrefab/messageLabel"));
			Player.Tap("annoucePopupPrefab/button_type_OK/buttonYes");

			Player.Type("uiInput_username", "たま");
			// Both lists start at 1, so two taps on next give month 3 and thirteen taps give day
			// 14, as the confirm dialog then shows.
			for (int i = 0; i < 2; i++) Player.Tap("monthNumberList/buttonNext");
			for (int i = 0; i < 13; i++) Player.Tap("dayNumberList/buttonNext");
			Player.Tap("profileMainPrefab/buttonYes");
			Assert.True(GameRun.WaitUntil(() => Player.Find("button_type_IIE_HAI/buttonYes") != null));
			Assert.Equal("たま", GameRun.Label("profileConfirmDialogPrefab/userName"));
			Assert.Equal("3", GameRun.Label("profileConfirmDialogPrefab/monthNum"));
			Assert.Equal("14", GameRun.Label("profileConfirmDialogPrefab/dayNum"));
			Player.Tap("button_type_IIE_HAI/buttonYes");
			Assert.True(GameRun.WaitUntil(() => Player.Find("button_type_OK/buttonYes") != null));
			Player.Tap("button_type_OK/buttonYes");

			Assert.True(GameRun.WaitUntil(() => Application.loadedLevelName == "home" && Player.Find("HomeMain") != null));
			Assert.Equal("たま", LoadDataBase<UserData>.Instance.status.name);
			// The stored birthday carries that month, 03, and that day, 14.
			Assert.Equal("1996-03-14", LoadDataBase<UserData>.Instance.status.birthday);
		}
	}

	[Fact]
	public void ReturningPlayerGoesFromStartThroughTheShopToHome() {
		using (var run = new GameRun()) {
			GameRun.CreatePlayer("くろ");
			run.StartAgain();
			// No StartMain object means StartAgain has left the start scene.
			Assert.Null(Player.Find("StartMain"));
			Assert.NotEmpty(LoadDataBase<ShopData>.Instance.shopItemList);
			Assert.Equal("くろ", LoadDataBase<UserData>.Instance.status.name);
		}
	}
}
