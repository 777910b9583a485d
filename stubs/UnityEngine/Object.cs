// Stand-in for the Unity engine's Object base class (Instantiate as a deep clone, Destroy, DontDestroyOnLoad,
// destroyed objects equal to null), its attributes, Debug, Time and Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objName;
		internal bool destroyed;

		public virtual string name { get => objName; set => objName = value; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is Object u ? this == u : o == null && destroyed;
		public override int GetHashCode() => base.GetHashCode();
		public override string ToString() => name + " (" + GetType().Name + ")";

		public static Object Instantiate(Object original) => Clone(original, null, default);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, position, rotation);

		// Clones the object's whole tree (the object itself if it's a component's); the clone wakes up afterwards.
		static Object Clone(Object original, Vector3? position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) { var o = (Object)original.MemberwiseClone(); o.destroyed = false; return o; }
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Engine.building++;
			var root = CloneTree(src, map);
			Engine.building--;
			root.name = src.name + "(Clone)";
			if (position != null) { root.transform.position = position.Value; root.transform.rotation = rotation; }
			foreach (var pair in new List<KeyValuePair<object, object>>(map))
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
			Engine.Refresh(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { activeSelf = src.activeSelf, layer = src.layer, tag = src.tag, bare = src.bare };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (var c in src.components)
				if (!(c is Transform))
				{
					var cc = (Component)Activator.CreateInstance(c.GetType(), true);
					if (c is Behaviour b) ((Behaviour)cc).isEnabled = b.isEnabled;
					go.Attach(cc);
					map[c] = cc;
				}
			foreach (var child in src.transform.children) CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		// copies every field declared below the engine's own base classes
		static void CopyFields(object from, object to, Type t, Dictionary<object, object> map)
		{
			// Unity's Instantiate copies only serialized fields, which are public or
			// [SerializeField]. This copy also carries over private fields that are not
			// serialized, unless they are [NonSerialized].
			for (; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(to, Remap(f.GetValue(from), map));
		}

		// references into the cloned tree point into the clone; lists, arrays and [Serializable] classes are copied
		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v is Delegate d) return d.Target != null && map.TryGetValue(d.Target, out var t) ? Delegate.CreateDelegate(d.GetType(), t, d.Method) : v;
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object) return map.TryGetValue(v, out var m) ? m : v;
			if (v is Array a)
			{
				var r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) r.SetValue(Remap(a.GetValue(i), map), i);
				return r;
			}
			var type = v.GetType();
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(type);
				foreach (var e in (IList)v) l.Add(Remap(e, map));
				return l;
			}
			if (!Serialized(type)) return v;
			var copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
			CopyFields(v, copy, type, map);
			return copy;
		}

		// a plain class that Unity's serializer would store inside a component
		internal static bool Serialized(Type t) => (t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine.Events")
			&& t.Namespace?.StartsWith("System") != true && !t.IsAbstract && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);

		public static void Destroy(Object obj) => Destroy(obj, 0);
		public static void Destroy(Object obj, float t) { if (obj != null) Engine.destroyQueue.Add((obj, Engine.now + t)); }

		public static void DestroyObject(Object obj) => Destroy(obj);

		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.keep = true;
		}

		// components of type T on active objects
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			var r = new List<T>();
			foreach (var go in Engine.objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (var c in go.components) if (c is T t) r.Add(t);
			return r.ToArray();
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Method)]
	public class ContextMenu : Attribute
	{
		public ContextMenu(string itemName) { }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Time
	{
		internal static readonly Stopwatch clock = Stopwatch.StartNew();
		/// <summary>
		/// Always the fixed frame step (1/30 s) here, so game time advances by exactly that much
		/// per Frame(); in Unity deltaTime follows the real frame time.
		/// </summary>
		public static float deltaTime => Engine.step;
		public static float time => (float)Engine.now;
		public static int frameCount => Engine.frame;
		/// <summary>
		/// Engine.Reset restarts this clock, so it counts from the last reset rather than from
		/// startup as in Unity.
		/// </summary>
		public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;
	}

	public static class Resources
	{
		// a blank asset of the asked type named after the path's last part
		public static Object Load(string path, Type systemTypeInstance)
		{
			// Always returns a new blank instance, whatever the path, where Unity returns null
			// when no asset exists at that path.
			var o = (Object)Activator.CreateInstance(systemTypeInstance);
			o.name = Path.GetFileName(path);
			return o;
		}

		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };
	}
}
