// The example's touch screen: the commands a player types, delivered as NGUI's touch and Unity's Input would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Player {
	// dialogs whose prefab closes them when one of their buttons is pressed
	static readonly Type[] closedByButtons = {
		typeof(ProfileConfirmDialog), typeof(LiliyaAnnounceDialog), typeof(LiliyaImaginedDialog),
		typeof(PhotoDialog), typeof(ItemConfirmDialog), typeof(CompleteDialog),
	};

	// frames at a steady pace, so that the server's answers arrive while they run
	public static void Wait(int frames) {
		// The loop also stops once play ends, so a large count returns early after the game quits.
		for (int i = 0; i < frames && Application.isPlaying; i++) {
			Engine.Frame();
			System.Threading.Thread.Sleep(10);
		}
	}

	static IEnumerable<GameObject> Active() {
		return UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject);
	}

	static string PathOf(Transform t) {
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// the newest active object called NAME (or ending in the path NAME), or holding a component of type NAME
	public static GameObject Find(string name) {
		GameObject found = null;
		foreach (var go in Active()) {
			// "(Clone)" is stripped so instantiated prefabs match by their prefab names. Each
			// later match overwrites `found`, so the last match in FindObjectsOfType's order wins.
			var path = PathOf(go.transform).Replace("(Clone)", "");
			if (path == name || path.EndsWith("/" + name) || go.GetComponents<MonoBehaviour>().Any(c => c.GetType().Name == name)) found = go;
		}
		// else the button nearest to a label reading NAME (a list item's name)
		foreach (var label in found == null ? UnityEngine.Object.FindObjectsOfType<UILabel>() : new UILabel[0])
			for (var t = label.text == name ? label.transform : null; t != null && found == null; t = t.parent)
				found = t.GetComponentsInChildren<ButtonBase>().FirstOrDefault()?.gameObject;
		// Callers treat null as "do nothing", so an unknown name only prints this line.
		if (found == null) Console.WriteLine("no active object " + name);
		return found;
	}

	public static void Tap(string name) {
		var go = Find(name);
		if (go == null) return;
		MonoBehaviour dialog = null;
		// Walks up from the tapped object to the first ancestor that holds one of closedByButtons.
		// That dialog is removed after the press, as its prefab would remove it.
		for (var t = go.transform; t != null && dialog == null; t = t.parent)
			dialog = t.gameObject.GetComponents<MonoBehaviour>().FirstOrDefault(c => closedByButtons.Contains(c.GetType()));
		// a tutorial step waits for a real touch on its target's collider (Util.shotTest's raycast names it), and a
		// collider with no script of its own is hit-tested by the scene's code (a Live2D model's head)
		var step = Util.enableColiderName;
		// && binds tighter than ||, so both cases need a BoxCollider. An empty step means no
		// tutorial step is waiting.
		if ((step != string.Empty && go.name.Contains(step) || go.GetComponents<MonoBehaviour>().Length == 0) && go.GetComponents<BoxCollider>().Length > 0) Touch(go);
		else {
			// Press, release, then click, in the order NGUI sends them to a touched widget.
			go.SendMessage("OnPress", true);
			go.SendMessage("OnPress", false);
			go.SendMessage("OnClick");
		}
		// Destroyed only after the messages, so the button's handlers run while the dialog still
		// exists.
		if (dialog != null) UnityEngine.Object.Destroy(dialog.gameObject);
		Wait(1);
	}

	static void Touch(GameObject go) {
		// Objects under "Panel/" belong to the NGUI layer and are projected with its camera.
		// Everything else uses the main camera.
		var at = (PathOf(go.transform).StartsWith("Panel/") ? SceneBase.NGUICamera : Camera.main).WorldToScreenPoint(go.transform.position);
		Input.SetTouches(new Vector2(at.x, at.y));
		Wait(1);
		// SetTouches with no points releases the touch. The extra frame lets the release be seen.
		Input.SetTouches();
		Wait(1);
	}

	public static void Type(string name, string text) {
		var go = Find(name);
		if (go != null) go.GetComponent<UIInput>().value = text;
	}

	// a held touch moving back and forth over NAME (its collider), one step a frame
	public static void Swipe(string name, int frames) {
		var go = Find(name);
		if (go == null) return;
		var at = Camera.main.WorldToScreenPoint(go.transform.position);
		for (int i = 0; i < frames; i++) {
			// Offsets repeat every 10 frames. i = 0..4 gives 0,1,2,3,4 and i = 5..9 gives
			// 5,4,3,2,1, times 8, so the touch sweeps 0 to 40 px right and back.
			Input.SetTouches(new Vector2(at.x + (i % 10 < 5 ? i % 5 : 5 - i % 5) * 8, at.y));
			Wait(1);
		}
		Input.SetTouches();
		Wait(1);
	}

	public static string Show() {
		var text = new StringBuilder("scene: " + Application.loadedLevelName + "\n");
		foreach (var go in Active()) {
			var parts = go.GetComponents<MonoBehaviour>().Select(c => c.GetType().Name).ToList();
			// Objects with no scripts are left out of the listing.
			if (parts.Count == 0) continue;
			var label = go.GetComponents<UILabel>().FirstOrDefault();
			text.Append(PathOf(go.transform)).Append(" [").Append(string.Join(",", parts)).Append(']');
			if (label != null && !string.IsNullOrEmpty(label.text)) text.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
			var sprite = go.GetComponents<SpriteRenderer>().FirstOrDefault()?.sprite ?? go.GetComponents<UI2DSprite>().FirstOrDefault()?.sprite2D;
			// The texture name is shown when there is one; otherwise the sprite's own name is
			// shown.
			if (sprite != null) text.Append(" <").Append(sprite.texture != null ? sprite.texture.name : sprite.name).Append('>');
			text.Append('\n');
		}
		return text.ToString();
	}

	// one typed command; false when the player quits
	public static bool Command(string line) {
		// At most three words, so TEXT after "type NAME" keeps its inner spaces.
		var words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		switch (words[0]) {
			case "tap" when words.Length > 1: Tap(words[1]); break;
			case "type" when words.Length > 1: Type(words[1], words.Length > 2 ? words[2] : ""); break;
			case "swipe" when words.Length > 2 && int.TryParse(words[2], out int frames): Swipe(words[1], frames); break;
			case "wait" when words.Length > 1 && int.TryParse(words[1], out int frames): Wait(frames); break;
			case "show": Console.Write(Show()); break;
			case "quit": return false;
			default: Console.WriteLine("commands: tap NAME, type NAME TEXT, swipe NAME FRAMES, wait FRAMES, show, quit"); break;
		}
		// Returns false once play stops, ending the input loop as "quit" does.
		return Application.isPlaying;
	}
}
