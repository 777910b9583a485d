// The home scene's entries: its prefab templates as the prefab files hold them, and what they wire.
using UnityEngine;
using UnityEngine.Events;

public static partial class Scenes {
	// the menu window's buttons besides CatSecondMenu's own (collection, album, house cat)
	static readonly (string name, UnityAction onClick)[] homeMenuButtons = {
		("buttonCameraGacha", () => LoadDataBase<CameraGachaData>.Instance.cameraGachaInit()),
		("buttonShop", () => LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Shop, null)),
	};

	static partial void HomeTables() {
		prefabFields.UnionWith(new[] { "loveUpText", "popupDialog" });
		contents["home"] = new[] { typeof(HomeInformation) };
		wiring[typeof(HomeMain)] = c => {
			var home = (HomeMain)c;
			// the UI: header (bells), the menu toggle with its window, the shoot modes (shown instead of the rest)
			var ui = home.homeUIPrefab.transform;
			var shoot = Bare("ShootModeManager", ui).AddComponent<ShootModeManager>();
			shoot.gameObject.SetActive(false);
			var normal = shoot.defaultModeNode.transform;
			normal.SetParent(ui, false);
			Bare("header", normal).AddComponent<BellCountMonitor>();
			var menu = Bare("ButtonToggleMenu", normal).AddComponent<ButtonToggleMenu>().menuButtonPrefab;
			menu.AddComponent<CatSecondMenu>();
			foreach (var b in homeMenuButtons) Button(menu, b.name, b.onClick);
			// the menu's buttons that home itself answers: dress (cursors on the cats) and the placing list (アクセ背景)
			Button(menu, "buttonDress", home.setupPresentDress);
			Button(menu, "buttonLayoutChange", home.openAccessoryList);
			// the placing list's items and sort menu
			var list = home.accessoryListPrefab;
			list.AddComponent<ScrollListView>();
			var placing = list.AddComponent<AccessoryScrollList>();
			placing.scrollItemPrefab.AddComponent<AccessoryScrollItem>();
			placing.sortMenuPrefab.AddComponent<AccessorySortMenu>();
			Button(list, "buttonClose", () => Object.Destroy(list));

			home.homeBgPrefab.AddComponent<HomeBg>();
			// the spots stand in the room: touched through the main camera
			var food = home.foodSpotPrefab.AddComponent<homeRefillFoodSpot>();
			food.refillDialogPrefab.AddComponent<RefillFoodDialog>();
			food.useUnityAssignedMainCamera = true;
			home.smallAccessorySpotPrefab.AddComponent<homeAccessorySpot>().useUnityAssignedMainCamera = true;
			home.largeAccessorySpotPrefab.AddComponent<homeAccessorySpot>().useUnityAssignedMainCamera = true;

			// a cat: picParent (touch, collider, the shortcut menu), its picture with the accessories; the can button beside
			var cat = home.catHomePrefab.transform;
			var picParent = Bare("picParent", cat);
			picParent.AddComponent<BoxCollider>().size = new Vector3(1.2f, 1.1f, 1);
			var catHome = picParent.AddComponent<CatHome>();
			catHome.accessoryRoot.transform.SetParent(Bare("pic", picParent.transform).transform, false);
			catHome.shortCutMenu.AddComponent<HomeCatSelectShortCutMenu>();
			catHome.heartPrefab.AddComponent<NadeEffect>();
			catHome.loveUpText.AddComponent<LoveUp>();
			Bare("ButtonUseCan", cat).AddComponent<ButtonUseCan>();
		};
		wiring[typeof(AccessorySortMenu)] = c => {
			var m = (AccessorySortMenu)c;
			Button(c.gameObject, "buttonCreateDesc", m.onSortByCreateDesc);
			Button(c.gameObject, "buttonCreateAsc", m.onSortByCreateAsc);
			Button(c.gameObject, "buttonRarityDesc", m.onSortByRarityDesc);
			Button(c.gameObject, "buttonRarityAsc", m.onSortByRarityAsc);
			Button(c.gameObject, "buttonAccessoryId", m.onSortByAccessoryId);
		};
		// the refill dialog's arrows, put and close buttons
		wiring[typeof(RefillFoodDialog)] = c => {
			var d = (RefillFoodDialog)c;
			Button(d.gameObject, "buttonPrev", () => d.NextViewItem(-1));
			Button(d.gameObject, "buttonNext", () => d.NextViewItem(1));
			Button(d.gameObject, "buttonYes", d.RequestRefill);
			Button(d.gameObject, "buttonNo", () => Object.Destroy(d.gameObject));
		};
	}
}
