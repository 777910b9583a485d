// The first-run tutorial's entries: the colliders its targets have in the scene and prefab files (a step
// ends on a real touch that Util.shotTest's raycast names).
using UnityEngine;

public static partial class Scenes {
	static void Collider(GameObject go) {
		if (go.GetComponents<BoxCollider>().Length == 0) go.AddComponent<BoxCollider>();
	}

	static partial void TutorialTables() {
		// a step's dialog: its OK button
		wiring[typeof(Tutorial)] = c => Collider(((Tutorial)c).dialogPrefab.transform.Find("Button_ok").gameObject);
		var home = wiring[typeof(HomeMain)];
		wiring[typeof(HomeMain)] = c => {
			home(c);
			// the menu toggle is the sprite "buttonSprite" at the bottom right, the menu's shop and placing buttons beside (where the
			// tutorial's arrows point), apart from the step's dialog
			var toggle = ((HomeMain)c).homeUIPrefab.GetComponentsInChildren<ButtonToggleMenu>(true)[0];
			toggle.name = "buttonSprite";
			toggle.transform.localPosition = new Vector3(330, -680);
			Collider(toggle.gameObject);
			foreach (var (name, x) in new[] { ("buttonShop", 290), ("buttonLayoutChange", 160) }) {
				var button = toggle.menuButtonPrefab.transform.Find(name);
				button.localPosition = new Vector3(x, -248);
				Collider(button.gameObject);
			}
		};
		// a placing list's item
		wiring[typeof(AccessoryScrollItem)] = c => Collider(c.gameObject);
	}
}
