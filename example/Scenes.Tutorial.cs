// The first-run tutorial's entries: the names its steps look up and the colliders its targets have in the scene and
// prefab files (a step ends on a real touch that Util.shotTest's raycast names).
using System;
using UnityEngine;

public static partial class Scenes {
	static GameObject Collider(GameObject go) {
		if (go.GetComponents<BoxCollider>().Length == 0) go.AddComponent<BoxCollider>();
		return go;
	}

	// more wiring for a component type, after what its area wires
	static void Also(Type type, Action<MonoBehaviour> more) {
		wiring.TryGetValue(type, out var was);
		wiring[type] = c => { was?.Invoke(c); more(c); };
	}

	// the menu toggle is the sprite "buttonSprite" at the bottom right and its menu "menuWindow", the menu's buttons
	// where the tutorial's arrows point, apart from the step's dialog
	static void MenuToggle(ButtonToggleMenu toggle, params (string name, float x, float y)[] buttons) {
		toggle.name = "buttonSprite";
		toggle.transform.localPosition = new Vector3(330, -680);
		Collider(toggle.gameObject);
		toggle.menuButtonPrefab.name = "menuWindow";
		foreach (var b in buttons) Collider(toggle.menuButtonPrefab.transform.Find(b.name).gameObject).transform.localPosition = new Vector3(b.x, b.y);
	}

	// the shop and dress-up scenes' menu: the way home
	static void MenuHome(MonoBehaviour scene) {
		var toggle = Bare("buttonSprite", scene.transform).AddComponent<ButtonToggleMenu>();
		Button(toggle.menuButtonPrefab, "buttonHome", () => LoadDataBase<HomeData>.Instance.homeInit());
		MenuToggle(toggle, ("buttonHome", 280, -370));
	}

	static partial void TutorialTables() {
		// a step's dialog: its OK button
		wiring[typeof(Tutorial)] = c => Collider(((Tutorial)c).dialogPrefab.transform.Find("Button_ok").gameObject);
		Also(typeof(HomeMain), c => {
			var home = (HomeMain)c;
			MenuToggle(home.homeUIPrefab.GetComponentsInChildren<ButtonToggleMenu>(true)[0], ("buttonShop", 290, -248), ("buttonLayoutChange", 160, -248), ("buttonDress", 160, -370));
			Collider(home.foodSpotPrefab).name = "homeFoodSpot";
			Collider(home.smallAccessorySpotPrefab).name = "smallAccessorySpot";
			Collider(home.cursorPrefab).name = "homeSelectCursor";
			// a cat is a sprite in the room, touched through the main camera
			home.catHomePrefab.transform.Find("picParent").gameObject.AddComponent<SimpleButton>().useUnityAssignedMainCamera = true;
		});
		Also(typeof(ShopMain), MenuHome);
		Also(typeof(DressUpMain), MenuHome);
		// list items, and the buttons of the dialogs that the steps wait on
		Also(typeof(ShopItem), c => Collider(c.gameObject));
		Also(typeof(AccessoryScrollItem), c => Collider(c.gameObject));
		Also(typeof(ItemConfirmDialog), c => Collider(c.transform.Find("buttonYes").gameObject));
		Also(typeof(DressScrollItem), c => {
			Collider(c.gameObject);
			((DressScrollItem)c).confirmDialogPrefab.name = "confirmDressDialog";
		});
		Also(typeof(ConfirmPresentDressDialog), c => Collider(c.transform.Find("buttonYes").gameObject));
		// a cat's menu: its house cat button apart from the step's dialog
		Also(typeof(ButtonToggleHouseCat), c => {
			Collider(c.gameObject).transform.localPosition = new Vector3(200, -200);
			((ButtonToggleHouseCat)c).liliyaAnnounceDialogPrefab.name = "liliyaAnnounceDialog";
		});
		Also(typeof(LiliyaAnnounceDialog), c => Collider(c.transform.Find("button_type_OK/buttonYes").gameObject));
	}
}
