/*
 * Drives the camera gacha through the running game, from reaching it to drawing, naming, buying
 * and listing. Each test builds a GameRun and reaches the gacha through ToCameraGacha: that
 * registers the player with direct server requests, optionally buys an item, restarts to the title
 * and taps its way home and into the gacha. BirthAndName walks a draw's birth and naming screens
 * and returns to the gacha, so a test can chain further taps from there. Ask sends a request
 * straight through the game's DBAccessor, both for setup and for checking server state after the
 * UI has acted. Each WaitUntil is asserted, so a stuck scene fails within its frame limit instead
 * of hanging.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The camera gacha, birth and naming, the gacha lists, the self camera.
public class CameraTests {
	// a returning player (30 fish, 1 SR ticket, 2 cats) opens the camera gacha from the home menu
	static void ToCameraGacha(GameRun run, int paymentId = 0) {
		// Two frames pass before the first request; Ask reads SceneBase.UUID and
		// SceneBase.dbAccessor as they stand at that moment.
		Player.Wait(2);
		// The player is created by a direct request, so the restart below starts the app as a
		// returning player.
		Ask("Index", "userCreate", new Hashtable { { "name", "くろ" }, { "birthday", "1996-05-01" } });
		// A positive paymentId buys one shop item before the restart, so the purchase is part of
		// the saved state the gacha reads; the default 0 buys nothing.
		if (paymentId > 0) Ask("Shop", "buyItem", new Hashtable { { "payment_id", paymentId } });
		// Restart keeps the same folder and server file, so the player and any purchase survive
		// while the client is reset and the title loads again.
		run.Restart();
		Player.Wait(60);
		Player.Tap("ButtonStart");
		Assert.True(GameRun.WaitUntil(() => Application.loadedLevelName == "home" && Player.Find("HomeMain") != null));
		Player.Wait(5);
		Player.Tap("ButtonToggleMenu");
		// The camera gacha button sits in the menu window, so the toggle has to open it first.
		Player.Tap("buttonCameraGacha");
		Assert.True(InCameraGacha());
	}

	// the camera gacha scene (a new one when `old` is the last one's main) with its labels filled
	static bool InCameraGacha(GameObject old = null) =>
		GameRun.WaitUntil(() => old == null && Application.loadedLevelName == "cameraGacha" && !string.IsNullOrEmpty(GameRun.Label("cameraGachaLabelPrefab/fishNum")));

	/// <summary>
	/// Adds the player's uniqueID to p (changing the caller's table) and waits by frames until the
	/// callback fires. It returns only the answer's nested result, which callers index directly.
	/// loadStart takes the function name before the controller.
	/// </summary>
	static DBResult Ask(string c, string f, Hashtable p) {
		DBResult answer = null;
		p["uniqueID"] = SceneBase.UUID;
		SceneBase.dbAccessor.loadStart(f, c, p, res => answer = res);
		Assert.True(GameRun.WaitUntil(() => answer != null));
		return answer.getNestResult("result");
	}

	// the birth scene's cat, tapped; the naming window's name confirmed and sent; back to the camera gacha
	static string BirthAndName(string name) {
		Assert.True(GameRun.WaitUntil(() => Application.loadedLevelName == "birth" && Player.Find("Birth") != null));
		// Two frames let the birth labels fill before they are read.
		Player.Wait(2);
		// The born cat's name is the default offered in the naming window and, when name is null,
		// the name finally kept.
		string born = GameRun.Label("birthPrefab/nameLabel");
		Assert.NotEmpty(GameRun.Label("birthPrefab/wordsLabel"));
		// Only checks that some rarity sprite is shown, not which one.
		Assert.StartsWith("rarity", Player.Find("birthPrefab/rarity").GetComponent<SpriteRenderer>().sprite.name);
		Player.Tap("Birth");
		Assert.Equal(born, Player.Find("userCatName").GetComponent<UIInput>().value);
		if (name == null) {
			// a name the server refuses: its detail, and the window stays for another (here the default name)
			Player.Type("userCatName", "ながいながいながいなまえ");
			Player.Tap("userCatNameInputWindowPrefab/buttonYes");
			Assert.True(GameRun.WaitUntil(() => Player.Find("LiliyaAnnounceDialog") != null));
			Assert.Equal("名前は10文字までにしてほしいにゃ", GameRun.Label("dialogPopupPrefab/messageLabel"));
			Player.Tap("dialogPopupPrefab/button_type_OK/buttonYes");
			// Typing the born name back restores the default, which the confirm and result windows
			// below must then show.
			Player.Type("userCatName", born);
		}
		else Player.Type("userCatName", name);
		// The same Yes sends whatever name the input now holds.
		Player.Tap("userCatNameInputWindowPrefab/buttonYes");
		Assert.True(GameRun.WaitUntil(() => Player.Find("UserCatNameInputConfirmWindow") != null));
		Assert.Equal(name ?? born, GameRun.Label("confirmPopupPrefab/userCatName"));
		Player.Tap("confirmPopupPrefab/buttonYes");
		Assert.True(GameRun.WaitUntil(() => Player.Find("CatIconDialog") != null));
		Assert.Equal(name ?? born, GameRun.Label("resultWindowPrefab/messageLabel"));
		Player.Tap("resultWindowPrefab/button_type_OK/buttonYes");
		// Every caller continues from the gacha scene with its labels refilled, as checked here.
		Assert.True(InCameraGacha());
		// Returns the born name even when another name was typed, so a caller can check what was
		// drawn.
		return born;
	}

	[Fact]
	public void OneShotWithFishBringsANewCatToBirthNamesItAndComesBackOneShotPoorer() {
		using (var run = new GameRun()) {
			ToCameraGacha(run);
			// The stock the later counts step down from: one shot costs 10 fish, so 30 becomes 20
			// after the draw.
			Assert.Equal("30", GameRun.Label("cameraGachaLabelPrefab/fishNum"));
			Assert.Equal("1", GameRun.Label("cameraGachaLabelPrefab/SRTicketNum"));
			// URLs are compared from "banner/" on, so the host part of each URL is ignored.
			Assert.Equal(new[] { "banner/sr_camera.png", "banner/dress.png" },
				LoadDataBase<CameraGachaData>.Instance.bannerDataList.Select(b => b.imageUrl.Substring(b.imageUrl.IndexOf("banner/"))));
			// The true argument counts inactive banners too, so both are found whether or not they
			// are shown.
			Assert.Equal(2, Player.Find("UrlBannerManager").GetComponentsInChildren<UrlBanner>(true).Length);

			Player.Tap("ButtonCameraGachaOne");
			Assert.Equal("おさかな10個を使用してにゃんこするかにゃ？", GameRun.Label("popupWindow/messageLabel"));
			Player.Tap("popupWindow/Button_yes");
			BirthAndName("みけ");
			Assert.Equal("20", GameRun.Label("cameraGachaLabelPrefab/fishNum"));
			// The server's own collection must list the new name, proving it was saved and not
			// only shown.
			var cats = (List<object>)Ask("Collection", "collectionInit", new Hashtable())["collectionCatData"];
			Assert.Contains(cats, c => (string)((Dictionary<string, object>)c)["cat_name"] == "みけ");
		}
	}

	[Fact]
	public void SRTicketShotThenNoTicketSaysSoAndAFullCatCountOffersTheShop() {
		using (var run = new GameRun()) {
			ToCameraGacha(run);
			Player.Tap("ButtonCameraGachaSR");
			Assert.StartsWith("SRチケットを1枚使用して", GameRun.Label("dialogPrefab/messageLabel"));
			Player.Tap("dialogPrefab/Button_yes");
			string born = BirthAndName(null);
			// An SR ticket draws only one of the two cats the SR list test shows.
			Assert.Contains(born, new[] { "ルナ", "ソラ" });
			Assert.Equal("0", GameRun.Label("cameraGachaLabelPrefab/SRTicketNum"));
			Assert.Equal("30", GameRun.Label("cameraGachaLabelPrefab/fishNum"));

			Player.Tap("ButtonCameraGachaSR");
			Assert.Equal("SRチケットをもってないにゃ！", GameRun.Label("dialogPrefab/messageLabel"));
			Player.Tap("dialogPrefab/Button_ok");

			// 3 cats of 5: two more fill the camera's cat count
			Ask("Debug", "insertRandomCat", new Hashtable());
			Ask("Debug", "insertRandomCat", new Hashtable());
			// Kept so InCameraGacha can wait until this object compares equal to null, then for
			// the reloaded scene.
			var old = Player.Find("CameraGachaMain");
			// cameraGachaInit is called so that the scene reloads with the new cat count of 5.
			LoadDataBase<CameraGachaData>.Instance.cameraGachaInit();
			Assert.True(InCameraGacha(old));
			Player.Tap("ButtonCameraGachaSR");
			Assert.StartsWith("にゃんこがいっぱいにゃ！", GameRun.Label("dialogPrefab/messageLabel"));
			Player.Tap("dialogPrefab/Button_yes");
			Assert.True(GameRun.WaitUntil(() => Application.loadedLevelName == "shop"));
		}
	}

	[Fact]
	public void TooFewFishOfferTheInstantShopWhoseCloseRestoresTheLabelsAndWhoseFishPackRefillsThem() {
		using (var run = new GameRun()) {
			ToCameraGacha(run, 13);	// the room: 30 gold bells, all the fish
			// The purchase left 0 fish, so a 10-fish shot can't be paid.
			Assert.Equal("0", GameRun.Label("cameraGachaLabelPrefab/fishNum"));
			Player.Tap("ButtonCameraGachaOne");
			Assert.Equal("おさかなが足りないにゃ！おみせで買うにゃ？", GameRun.Label("popupWindow/messageLabel"));
			Player.Tap("popupWindow/Button_yes");
			// Yes opens an item window over the gacha for the 10-fish pack instead of leaving the
			// scene.
			Assert.Equal("おさかな10匹\n購入するにゃ？", GameRun.Label("itemWindowPrefab/messageLabel"));
			// While that window is up, the label object is gone and the one-shot button has a
			// mask; No must restore both.
			Assert.Null(Player.Find("CameraGachaLabel"));
			Assert.NotNull(Player.Find("ButtonCameraGachaOne/maskObj"));
			Player.Tap("itemWindowPrefab/buttonNo");
			Assert.Equal("0", GameRun.Label("cameraGachaLabelPrefab/fishNum"));
			Assert.Null(Player.Find("ButtonCameraGachaOne/maskObj"));

			Player.Tap("ButtonCameraGachaOne");
			Player.Tap("popupWindow/Button_yes");
			var old = Player.Find("CameraGachaMain");
			Player.Tap("itemWindowPrefab/buttonYes");
			Assert.True(InCameraGacha(old));
			// The pack adds 10 to the 0 fish, exactly one shot's price.
			Assert.Equal("10", GameRun.Label("cameraGachaLabelPrefab/fishNum"));
		}
	}

	/// <summary>
	/// Names of the listed items in screen order, top first, by descending local y rather than the
	/// order the components are found in.
	/// </summary>
	static string[] ListedNames() =>
		Player.Find("cameraGachaListController").GetComponentsInChildren<cameraGachaListItem>()
			.OrderByDescending(i => i.transform.localPosition.y).Select(i => i.transform.Find("name").GetComponent<UILabel>().text).ToArray();

	[Fact]
	public void GachaListsShowTheCatsACameraGivesHighestRarityFirstAndTheSRListOnlySR() {
		using (var run = new GameRun()) {
			ToCameraGacha(run);
			Player.Tap("ButtonCameraGachaList_Rare");
			Assert.True(GameRun.WaitUntil(() => Player.Find("cameraGachaListItem") != null));
			// The rare list has all nine cats, highest rarity first, so the two SR cats lead.
			Assert.Equal(new[] { "ソラ", "ルナ", "ハチワレ", "サバ", "トラ", "モモ", "シロ", "クロ", "ミケ" }, ListedNames());
			Assert.True(Player.Find("itemDataPrefab/m_rarityObj_N").activeSelf);
			Player.Tap("listPrefab/buttonClose");
			// Two frames let the closed list be destroyed before its items are checked absent.
			Player.Wait(2);
			Assert.Null(Player.Find("cameraGachaListItem"));

			Player.Tap("ButtonCameraGachaList_SR");
			Assert.True(GameRun.WaitUntil(() => Player.Find("cameraGachaListItem") != null));
			// Only the two SR cats, in the same order they take at the top of the rare list.
			Assert.Equal(new[] { "ソラ", "ルナ" }, ListedNames());
			Assert.True(Player.Find("itemDataPrefab/m_rarityObj_SR").activeSelf);
		}
	}

	[Fact]
	public void SelfCameraButtonSendsCameraInitAndLoadsTheCameraScene() {
		using (var run = new GameRun()) {
			ToCameraGacha(run);
			Player.Tap("ButtonCameraGachaSelf");
			// The wait covers the count label as well as the scene, since that label is read next.
			Assert.True(GameRun.WaitUntil(() => Application.loadedLevelName == "camera" && Player.Find("cameraMain/countLabel") != null));
			Player.Wait(2);
			Assert.Equal("3/3", GameRun.Label("cameraMain/countLabel"));
			Assert.EndsWith("がこっちを見てるにゃ", GameRun.Label("cameraMain/noticeLabel"));
		}
	}
}
