// The example's stand-in for the scene and prefab files, which are not part of the project: it makes
// the persistent objects, scene NAME as the root `NAMEMain` holding the component NAMEMain, and a bare
// object (named after the field) for each reference a scene or prefab would assign; a bare object grows
// the children and components the code asks of it. What no rule can guess is in the tables below.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes {
	static readonly Assembly game = typeof(SceneBase).Assembly;
	// prefab templates: kept out of the scene under an inactive root, as assets are
	static GameObject prefabs;

	// the objects a scene holds besides its main
	static readonly Dictionary<string, Type[]> contents = new Dictionary<string, Type[]> {
		{ "title", new[] { typeof(ButtonStart), typeof(ButtonOp), typeof(ButtonOffer), typeof(UserIdAndVersionLabel) } },
	};

	// references that are prefabs although their names don't say so
	static readonly HashSet<string> prefabFields = new HashSet<string> { "shortCutMenu" };

	// what a scene file wires up: list entries and buttons' persistent listeners, per component
	static readonly Dictionary<Type, Action<MonoBehaviour>> wiring = new Dictionary<Type, Action<MonoBehaviour>> {
		{ typeof(StartMain), c => {
			var s = (StartMain)c;
			var agreement = Bare("windowAgreement", s.manager.transform);
			s.manager.targets.Add(agreement);
			Button(agreement, "buttonAgree", s.onWindowAgreementAgree);
			Button(agreement, "buttonDisagree", s.onWindowAgreementDisagree);
		} },
		{ typeof(LiliyaAnnounceDialog), c => ((LiliyaAnnounceDialog)c).liliyaSprites = Sprites("liliya", 3) },
		{ typeof(NowLoading), c => c.transform.Find("fade").gameObject.AddComponent<Animation>() },
	};

	// each area's entries (Scenes.NAME.cs) are added here
	static partial void HomeTables();
	static partial void CameraTables();
	static partial void CollectionTables();
	static partial void ShopTables();
	static partial void CodeTables();
	static partial void PhotoTables();
	static partial void TutorialTables();

	static Scenes() {
		HomeTables();
		CameraTables();
		CollectionTables();
		ShopTables();
		CodeTables();
		PhotoTables();
		TutorialTables();
	}

	public static void Install() {
		Engine.SceneBuilder = Build;
		Engine.BareComponentAdded = Fill;
		Engine.BareAwake = mb => { if (wiring.TryGetValue(mb.GetType(), out var wire)) wire(mb); };
	}

	public static GameObject Bare(string name, Transform parent = null) {
		var go = new GameObject(name) { bare = true };
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	static void Button(GameObject parent, string name, UnityEngine.Events.UnityAction onClick) {
		Bare(name, parent.transform).AddComponent<SimpleButton>().onClickEvent.AddPersistentListener(onClick);
	}

	static Sprite[] Sprites(string name, int count) {
		var sprites = new Sprite[count];
		for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = name + i };
		return sprites;
	}

	static void Build(string scene) {
		if (GameObject.Find("UI") == null) Persistent();
		var name = scene + "Main";
		var main = game.GetType(name) ?? game.GetType(char.ToUpper(name[0]) + name.Substring(1));
		var root = Bare(name);
		if (main != null) root.AddComponent(main); // a scene whose code is not in the project
		if (typeof(SceneBase).IsAssignableFrom(main)) root.AddComponent<DBAccessor>();
		if (contents.TryGetValue(scene, out var types))
			foreach (var type in types) Bare(type.Name, root.transform).AddComponent(type);
	}

	// made once: the loading screen, the NGUI camera and panel, the main camera
	static void Persistent() {
		var ui = Bare("UI");
		foreach (var child in new[] { "cat", "mask", "fade" }) Bare(child, ui.transform);
		var nguiCamera = Bare("NGUICamera");
		nguiCamera.AddComponent<Camera>();
		var mainCamera = Bare("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.transform.position = new Vector3(0, 0, -10);
		mainCamera.AddComponent<Camera>();
		foreach (var go in new[] { ui, nguiCamera, mainCamera, Bare("Panel"), Bare("specView") }) UnityEngine.Object.DontDestroyOnLoad(go);
		ui.AddComponent<NowLoading>();
	}

	// a reference a scene or prefab would assign gets a bare object named after the field; the engine's and
	// NGUI's own components keep theirs as the code or NGUI sets them
	static readonly HashSet<Type> ngui = new HashSet<Type> { typeof(UI2DSprite), typeof(UIProgressBar), typeof(UIScrollView), typeof(UIDragScrollView) };
	static int depth;
	static void Fill(Component c) {
		if (c.GetType().Namespace == "UnityEngine" || ngui.Contains(c.GetType()) || depth > 4) return;
		depth++;
		try { FillFields(c); } finally { depth--; }
	}

	static void FillFields(Component c) {
		for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (f.GetValue(c) != null || !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
				var type = f.FieldType;
				bool prefab = f.Name.ToLower().Contains("prefab") || prefabFields.Contains(f.Name);
				if (type == typeof(GameObject)) f.SetValue(c, Reference(f.Name, prefab, c));
				else if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type != c.GetType())
					f.SetValue(c, Reference(f.Name, prefab, c).AddComponent(type));
				else if (type == typeof(Sprite) || type == typeof(Texture2D) || type == typeof(AudioClip) || type == typeof(TextAsset)) {
					var asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
					asset.name = f.Name;
					f.SetValue(c, asset);
				}
			}
	}

	static GameObject Reference(string name, bool prefab, Component owner) {
		if (!prefab) return Bare(name, owner.transform);
		if (prefabs == null) {
			prefabs = Bare("prefabs");
			prefabs.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(prefabs);
		}
		return Bare(name, prefabs.transform);
	}
}
