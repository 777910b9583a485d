// The photo entries: the home UI's shoot mode parts (its ShootModeManager is the home area's), the shoot
// controller prefab's parts, and the dialogs it pops up; the album's way home.
using UnityEngine;
using Mode = ShootModeManager.ShootMode;

public static partial class Scenes {
	static partial void PhotoTables() {
		prefabFields.UnionWith(new[] { "photoDialog", "commonDialog" });
		// the normal UI's camera button (wired where its copy wakes: Instantiate does not copy listeners) hides the
		// normal UI and starts the single mode
		wiring.TryGetValue(typeof(HomeMain), out var home);
		wiring[typeof(HomeMain)] = c => {
			home?.Invoke(c);
			var shoot = ((HomeMain)c).homeUIPrefab.transform.Find("ShootModeManager").GetComponent<ShootModeManager>();
			Bare("buttonShootMode", shoot.defaultModeNode.transform).AddComponent<OverlayColorButton>();
		};
		wiring[typeof(OverlayColorButton)] = c => {
			if (c.name != "buttonShootMode") return;
			var shoot = c.transform.parent.parent.Find("ShootModeManager").GetComponent<ShootModeManager>();
			((OverlayColorButton)c).onClickEvent.AddListener(() => {
				shoot.defaultModeNode.SetActive(false);
				shoot.SwitchShootMode(Mode.Single);
			});
		};
		// the mode buttons and the way back
		wiring[typeof(ShootModeManager)] = c => {
			var m = (ShootModeManager)c;
			Bare("buttonsingleShootMode", c.transform).AddComponent<OverlayColorButton>().onClickEvent.AddListener(() => m.SwitchShootMode(Mode.Single));
			Button(c.gameObject, "buttonframeShootMode", () => m.SwitchShootMode(Mode.Frame));
			Button(c.gameObject, "buttonAllShootMode", () => m.SwitchShootMode(Mode.All));
			Button(c.gameObject, "buttonReturn", m.ReturnMode);
		};
		// the shoot rect (a 3x2 frame that moves), the camera icon that shoots
		wiring[typeof(homeShootController)] = c => {
			var s = (homeShootController)c;
			s.shootRectObj.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(300, 200), new Rect(0, 0, 300, 200), new Vector2(0.5f, 0.5f));
			s.shootRectObj.AddComponent<BoxCollider>().size = new Vector3(3, 2, 1);
			s.shootRectObj.AddComponent<homeShootMoveRect>();
			s.shootCameraIcon.AddComponent<SimpleButton>().onClickEvent.AddListener(s.shootRect);
		};
		// the album's return button, as the collection's
		wiring[typeof(AlbumMain)] = wiring[typeof(CollectionMain)];
	}
}
