// Stand-in for the Unity engine's GameObject: a named node holding a Transform and components, active or not,
// found by name or path. A `bare` object (host's stand-in for a reference a scene file would assign) grows
// the components and children that the code asks of it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep; // DontDestroyOnLoad
		public bool bare;
		public int layer;
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Engine.objects.Add(this);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			activeSelf = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType, true);
			Deserialized(c);
			Attach(c);
			if (bare) Engine.BareComponentAdded?.Invoke(c);
			Engine.Refresh(this, c);
			return c;
		}

		// like Unity's serializer, null serialized fields get empty strings, arrays, lists and [Serializable] objects
		static void Deserialized(Component c)
		{
			for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var ft = f.FieldType;
					if (f.GetValue(c) != null || f.IsDefined(typeof(NonSerializedAttribute)) || !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
					if (ft == typeof(string)) f.SetValue(c, "");
					else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)
						|| Serialized(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
						f.SetValue(c, Activator.CreateInstance(ft));
				}
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (type.IsInstanceOfType(c)) return c;
			return Grow(type);
		}

		// on a bare object a missing concrete component is added
		internal Component Grow(Type type) =>
			bare && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract ? AddComponent(type) : null;

		public T[] GetComponents<T>() => components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray();

		public T GetComponentInChildren<T>() => (T)(object)InChildren(typeof(T), false, null) ?? (T)(object)Grow(typeof(T));

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var r = new List<Component>();
			InChildren(typeof(T), includeInactive, r);
			return r.ConvertAll(c => (T)(object)c).ToArray();
		}

		// depth first through this object and its children; collects into `all` or returns the first
		internal Component InChildren(Type type, bool includeInactive, List<Component> all)
		{
			if (!includeInactive && !activeInHierarchy) return null;
			foreach (var c in components)
				if (type.IsInstanceOfType(c)) { if (all == null) return c; all.Add(c); }
			foreach (var child in transform.children)
			{
				var c = child.gameObject.InChildren(type, includeInactive, all);
				if (c != null) return c;
			}
			return null;
		}

		// calls `methodName` on every MonoBehaviour of this active object
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed) Engine.Call(mb, methodName, value, true);
		}

		// the active object NAME, or at the path "a/b/NAME" ("/a/..." starts at a root)
		public static GameObject Find(string name)
		{
			var parts = name.TrimStart('/').Split('/');
			foreach (var go in Engine.objects)
			{
				if (go.destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
				var t = go.transform;
				int i = parts.Length - 2;
				for (; i >= 0 && t.parent != null && t.parent.name == parts[i]; i--) t = t.parent;
				if (i < 0 && (!name.StartsWith("/") || t.parent == null)) return go;
			}
			return null;
		}

		// Unity 4's shortcuts to a component
		public Collider collider => GetComponent<Collider>();
		public Renderer renderer => GetComponent<Renderer>();
		public Animation animation => GetComponent<Animation>();
	}
}
