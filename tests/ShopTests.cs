using System.Linq;
using UnityEngine;
using Xunit;

// The house cat scene with regist and delete; the shop's tabs, buying, and the way back.
public class ShopTests {
	// a returning player's home, as the start button brings it
	static void Home(GameRun run) {
		GameRun.CreatePlayer();
		run.StartAgain();
	}

	static string[] Items() {
		// The names of every ShopItem in the scene, in FindObjectsOfType order.
		return Object.FindObjectsOfType<ShopItem>().Select(i => i.transform.Find("itemNameLabel").GetComponent<UILabel>().text).ToArray();
	}

	static bool Shown(string name) {
		var go = Player.Find(name);
		// False both for a missing object and for one that is inactive.
		return go != null && go.activeInHierarchy;
	}

	[Fact]
	public void CanButtonWithNoCansOpensTheShopOnTab1WhereACanIsBoughtWithBellsAndBackHomeShowsIt() {
		using (var run = new GameRun()) {
			Home(run);
			// Read before buying, so the price can be checked against the label.
			int bells = LoadDataBase<UserData>.Instance.status.bell;
			Player.Tap("ButtonUseCan");
			Assert.Contains("購入するにゃ", GameRun.Label("confirmPopupPrefab/messageLabel"));
			Player.Tap("Button_yes");
			Assert.True(GameRun.WaitUntil(() => Player.Find("ShopScrollCan001") != null));

			// tab1: cans, food, accessories, dresses for bells or gold bells; not the store's gold bells nor the rooms
			Assert.Contains("猫缶", Items());
			Assert.DoesNotContain("金の鈴10個", Items());
			Assert.DoesNotContain("お部屋", Items());
			Assert.Equal("300", GameRun.Label("ShopScrollCan001/priceLabel"));
			Assert.Equal("L", GameRun.Label("ShopScrollAccessory003/sizeLabel"));

			Player.Tap("ShopScrollCan001");
			// "×0+1" means none owned, one being bought.
			Assert.Equal("×0+1", GameRun.Label("shopConfirmDialog/countLabel"));
			Player.Tap("shopConfirmDialog/buttonYes");
			Assert.True(GameRun.WaitUntil(() => Player.Find("completeDialog/countLabel") != null));
			Assert.Equal("×1", GameRun.Label("completeDialog/countLabel"));
			// The can's price of 300 comes off the bells.
			Assert.Equal((bells - 300).ToString(), GameRun.Label("shopMain/bellLabel"));
			Player.Tap("completeDialog/buttonYes");

			Player.Tap("buttonBack");
			Assert.True(GameRun.WaitUntil(() => Application.loadedLevelName == "home" && Player.Find("canLabel") != null));
			Assert.Equal("1", GameRun.Label("canLabel"));
		}
	}

	[Fact]
	public void EachTabShowsItsItemsAndABoughtItemIsPurchasedWhileTooFewBellsOrAnUnpaidStoreBuyNothing() {
		using (var run = new GameRun()) {
			Home(run);
			// Opens the shop straight on tab2, without going through the menu.
			LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Shop, null, "tab2");
			Assert.True(GameRun.WaitUntil(() => Player.Find("ShopScrollFish001") != null));
			Assert.Equal(new[] { "お部屋", "おさかな10匹" }, Items());

			// a room is sold once: bought with gold bells, it shows "purchased" without its price
			Player.Tap("ShopScrollRoom001");
			Player.Tap("shopConfirmDialog/buttonYes");
			Assert.True(GameRun.WaitUntil(() => Player.Find("completeDialog") != null));
			Player.Tap("completeDialog/buttonYes");
			Assert.True(Shown("ShopScrollRoom001/purchased"));
			Assert.False(Shown("ShopScrollRoom001/goldPriceLabel"));
			// The room's price takes all the gold bells.
			Assert.Equal("0", GameRun.Label("shopMain/goldBellLabel"));

			// too few bells: the server's message, and the bells stay
			int bells = LoadDataBase<UserData>.Instance.status.bell;
			// The second purchase answers with the popup instead of the complete dialog, so the
			// wait accepts either.
			for (int i = 0; i < 2; i++) {
				Player.Tap("ShopScrollFish001");
				Player.Tap("shopConfirmDialog/buttonYes");
				Assert.True(GameRun.WaitUntil(() => Player.Find("completeDialog") != null || Player.Find("confirmPopupPrefab") != null));
				Player.Tap("completeDialog/buttonYes");
			}
			Assert.Equal("鈴が足りないにゃ", GameRun.Label("confirmPopupPrefab/messageLabel"));
			// Only one fish was paid for. The refused one leaves the bells as they were.
			Assert.Equal((bells - 2000).ToString(), GameRun.Label("shopMain/bellLabel"));
			Player.Tap("Button_ok");

			// the store's tab: the billing stand-in answers unpaid, nothing is bought
			string gold = GameRun.Label("shopMain/goldBellLabel");
			Player.Tap("buttonTab0");
			Assert.Equal(new[] { "金の鈴10個", "金の鈴50個" }, Items());
			Player.Tap("ShopScrollGoldBell001");
			Assert.Equal("購入できなかったにゃ", GameRun.Label("confirmPopupPrefab/messageLabel"));
			Assert.Null(Player.Find("completeDialog"));
			Assert.Equal(gold, GameRun.Label("shopMain/goldBellLabel"));
		}
	}

	[Fact]
	public void HouseCatButtonListsTheHouseCatsOneIsChosenFromHomeASecondAsksToConfirmAndRemovingSendsDelete() {
		using (var run = new GameRun()) {
			Home(run);
			Player.Tap("ButtonToggleMenu");
			Player.Tap("buttonHouseCat");
			Assert.True(GameRun.WaitUntil(() => Player.Find("houseCat01/iconPlate") != null));
			Assert.True(Shown("houseCat00/catSimple"));		// the dog, from the start
			Assert.True(Shown("houseCat01/icon"));			// an empty slot
			Assert.False(Shown("houseCat01/catSimple"));

			// an empty slot goes home to choose a cat; its shortcut menu's house cat button sends regist
			Player.Tap("houseCat01/iconPlate");
			Assert.True(GameRun.WaitUntil(() => Application.loadedLevelName == "home" && Player.Find("ミケ/picParent") != null));
			Player.Tap("ミケ/picParent");
			Player.Tap("shortCutMenu/buttonHouseCat");
			Assert.True(GameRun.WaitUntil(() => Player.Find("liliyaAnnounceDialog/messageLabel") != null));
			Assert.Equal("ミケを家猫にしたにゃ！", GameRun.Label("liliyaAnnounceDialog/messageLabel"));
			Player.Tap("button_type_OK/buttonYes");

			// the slots are full: the answer asks to confirm, and yes goes to the house cat scene
			Player.Tap("クロ/picParent");
			Player.Tap("shortCutMenu/buttonHouseCat");
			Assert.True(GameRun.WaitUntil(() => Player.Find("liliyaAnnounceDialog/button_type_IIE_HAI/buttonYes") != null));
			Assert.Contains("入れかえる", GameRun.Label("liliyaAnnounceDialog/messageLabel"));
			Player.Tap("button_type_IIE_HAI/buttonYes");
			Assert.True(GameRun.WaitUntil(() => Application.loadedLevelName == "houseCat" && Player.Find("houseCat01/catSimple") != null));

			// Removes the cat chosen earlier, which frees its slot again.
			Player.Tap("houseCat01/button");
			Player.Tap("button_type_IIE_HAI/buttonYes");
			Assert.True(GameRun.WaitUntil(() => Player.Find("button_type_OK/buttonYes") != null));
			Assert.Equal("ミケの家猫を解除したにゃ", GameRun.Label("confirmDialogPrefab/messageLabel"));
			Player.Tap("button_type_OK/buttonYes");
			Assert.True(GameRun.WaitUntil(() => Shown("houseCat01/icon")));
			// Only the dog is left.
			Assert.Single(LoadDataBase<HouseCatData>.Instance.houseCatData);
		}
	}
}
