// Stand-in for the Unity engine's player loop and Application: the host (example, tests) builds scenes
// through Engine.SceneBuilder and runs frames with Engine.Frame; messages reach MonoBehaviours by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		// builds scene NAME's objects; their Awake/OnEnable come after it returns, as after loading a scene file
		public static Action<string> SceneBuilder;
		// the host's rules for bare objects: fill a component's references when it is added, wire an instance before its Awake
		public static Action<Component> BareComponentAdded;
		public static Action<MonoBehaviour> BareAwake;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
		internal static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
		internal const float step = 1f / 30;
		const double eps = 1e-6;
		internal static double now;
		internal static int frame;
		static int busy;
		internal static int building;
		static string pendingLevel;
		static AsyncOperation pendingOp;
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

		public static void Frame()
		{
			busy++;
			frame++;
			for (List<MonoBehaviour> fresh; (fresh = Live(mb => !mb.started)).Count > 0;)
				foreach (var mb in fresh)
					if (mb.enableSent && !mb.started)
					{
						mb.started = true;
						if (Call(mb, "Start", null, true) is IEnumerator e) Start(mb, e, "Start");
					}
			foreach (var mb in Live(mb => mb.started)) if (mb.enableSent) Call(mb, "Update", null, true);
			RunCoroutines(false);
			foreach (var i in invokes.ToArray())
				if (i.due <= now + eps && invokes.Remove(i) && !i.owner.destroyed) Call(i.owner, i.method, null, true);
			foreach (var mb in Live(mb => mb.started)) if (mb.enableSent) Call(mb, "LateUpdate", null, true);
			RunCoroutines(true);
			for (List<(Object obj, double due)> due; (due = destroyQueue.FindAll(d => d.due <= now + eps)).Count > 0;)
				foreach (var d in due) { destroyQueue.Remove(d); DestroyNow(d.obj); }
			while (pendingLevel != null) LoadNow();
			Input.EndFrame();
			busy--;
			now = frame * (double)step;
		}

		public static void Reset()
		{
			foreach (var go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
			objects.Clear();
			coroutines.Clear();
			invokes.Clear();
			destroyQueue.Clear();
			now = frame = busy = building = 0;
			pendingLevel = null;
			Application.loadedLevelName = null;
			Application.isPlaying = true;
			Time.clock.Restart();
		}

		// enabled, active MonoBehaviours that pass `which`, in creation order
		static List<MonoBehaviour> Live(Predicate<MonoBehaviour> which)
		{
			var r = new List<MonoBehaviour>();
			foreach (var go in objects.ToArray())
				foreach (var c in go.components)
					if (c is MonoBehaviour mb && mb.enableSent && !mb.destroyed && which(mb)) r.Add(mb);
			return r;
		}

		// sends Awake, OnEnable and OnDisable as the object's (or one component's) state now asks
		internal static void Refresh(GameObject go, Component only = null)
		{
			if (go.destroyed) return;
			foreach (var c in go.components.ToArray())
			{
				if (only != null && c != only || !(c is MonoBehaviour mb) || mb.destroyed) continue;
				if (!mb.awoken && building == 0 && go.activeInHierarchy)
				{
					mb.awoken = true;
					if (go.bare) BareAwake?.Invoke(mb);
					Call(mb, "Awake", null, true);
				}
				bool on = mb.awoken && mb.isEnabled && go.activeInHierarchy && !mb.destroyed;
				if (on == mb.enableSent) continue;
				mb.enableSent = on;
				Call(mb, on ? "OnEnable" : "OnDisable", null, true);
				if (!go.activeInHierarchy) foreach (var co in coroutines) if (co.owner == mb) co.done = true;
			}
			if (only == null) foreach (var child in go.transform.children.ToArray()) Refresh(child.gameObject);
		}

		// calls the method NAME (private too, most derived first) with `arg` if it takes one; a thrown exception is logged
		internal static object Call(MonoBehaviour mb, string name, object arg, bool message)
		{
			var t = mb.GetType();
			if (!methods.TryGetValue((t, name, arg != null), out var m))
			{
				for (var k = t; m == null && k != typeof(MonoBehaviour); k = k.BaseType)
					foreach (var c in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (c.Name == name && c.GetParameters().Length <= 1 && (m == null || c.GetParameters().Length == (arg != null ? 1 : 0))) m = c;
				methods[(t, name, arg != null)] = m;
			}
			if (m == null) { if (!message) Debug.LogError("Coroutine '" + name + "' couldn't be started!"); return null; }
			var ps = m.GetParameters();
			if (ps.Length == 1 && arg is IConvertible && !ps[0].ParameterType.IsInstanceOfType(arg)) arg = Convert.ChangeType(arg, ps[0].ParameterType);
			try { return m.Invoke(mb, ps.Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return null; }
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
		{
			var c = new Coroutine { owner = owner, method = method, done = routine == null };
			if (routine == null) return c;
			c.stack.Push(routine);
			Step(c);
			if (!c.done) coroutines.Add(c);
			return c;
		}

		// runs the coroutine to its next yield; a yielded IEnumerator runs nested
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				var top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogError(e); c.done = true; return; }
				if (!more) { c.stack.Pop(); c.done = c.stack.Count == 0; continue; }
				c.wait = top.Current;
				if (c.wait is IEnumerator nested) { c.stack.Push(nested); continue; }
				if (c.wait is WaitForSeconds w) c.until = now + w.seconds;
				return;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var c in coroutines.ToArray())
			{
				if (c.owner.destroyed) c.done = true;
				if (c.done || c.wait is WaitForEndOfFrame != endOfFrame) continue;
				if (c.wait is WaitForSeconds ? now + eps >= c.until : c.wait is Coroutine co ? co.done
					: c.wait is CustomYieldInstruction y ? !y.keepWaiting : !(c.wait is AsyncOperation a) || a.isDone)
					Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		// OnDisable and OnDestroy through the object's tree, then it and its children are gone
		internal static void DestroyNow(Object o)
		{
			if (o is null || o.destroyed || o is Transform) return;
			var tree = new List<GameObject>();
			if (o is GameObject g) Collect(g, tree);
			var comps = new List<Component>();
			if (o is Component one) comps.Add(one);
			foreach (var go in tree) comps.AddRange(go.components);
			foreach (var c in comps)
				if (c is MonoBehaviour mb && !mb.destroyed)
				{
					if (mb.enableSent) { mb.enableSent = false; Call(mb, "OnDisable", null, true); }
					if (mb.awoken) Call(mb, "OnDestroy", null, true);
				}
			foreach (var c in comps) { c.destroyed = true; if (o is Component) c.go.components.Remove(c); }
			foreach (var go in tree) { go.destroyed = true; objects.Remove(go); }
			o.destroyed = true;
			if (o is GameObject root) root.transform.parent?.children.Remove(root.transform);
			invokes.RemoveAll(i => i.owner.destroyed);
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (var child in go.transform.children) Collect(child.gameObject, tree);
		}

		// loads at the end of the running frame, at once when no frame runs
		internal static AsyncOperation Load(string name)
		{
			pendingLevel = name;
			pendingOp = new AsyncOperation();
			var op = pendingOp;
			if (busy == 0) { busy++; while (pendingLevel != null) LoadNow(); busy--; }
			return op;
		}

		static void LoadNow()
		{
			string name = pendingLevel;
			var op = pendingOp;
			pendingLevel = null;
			foreach (var go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null && !go.keep) DestroyNow(go);
			Application.loadedLevelName = name;
			building++;
			try { SceneBuilder?.Invoke(name); }
			finally { building--; }
			foreach (var go in objects.ToArray()) if (go.transform.parent == null) Refresh(go);
			op.isDone = true;
		}

		internal static void Quit()
		{
			foreach (var mb in Live(mb => true)) Call(mb, "OnApplicationQuit", null, true);
			PlayerPrefs.Save();
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static bool isPlaying { get; internal set; } = true;
		/// <summary>
		/// Unity's persistentDataPath is read-only and set by the platform; this stub lets the host
		/// set it, and by default it points to a folder under the system temp directory.
		/// </summary>
		public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "persistentData");
		/// <summary>
		/// Always reports a local network connection in this stub, whereas Unity reports the
		/// device's actual reachability.
		/// </summary>
		public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

		public static void LoadLevel(string name) => Engine.Load(name);
		/// <summary>
		/// Loads exactly as LoadLevel does in this stub. The scene is built whole and isDone is set
		/// at that moment, with none of the loading over later frames that Unity's async load does.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name) => Engine.Load(name);

		// OnApplicationQuit reaches every script; afterwards isPlaying is false (the host stops there)
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.Quit();
			isPlaying = false;
		}

		/// <summary>
		/// Only prints the URL to the console; Unity opens it with the system's handler instead.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}
}
