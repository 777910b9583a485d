// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour (coroutines, Invoke) and the things
// a coroutine can yield: Coroutine, WaitForSeconds, WaitForEndOfFrame, CustomYieldInstruction, AsyncOperation.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag => go.tag;

		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, object value = null) => go.SendMessage(methodName, value);

		public Collider collider => go.collider;
		public Renderer renderer => go.renderer;
		public Animation animation => go.animation;
	}

	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set { if (isEnabled != value) { isEnabled = value; Engine.Refresh(go, this); } }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enableSent, started;

		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.Start(this, routine, null);

		// runs the method of that name (private too) as a coroutine, with its one argument if given
		public Coroutine StartCoroutine(string methodName, object value = null) =>
			Engine.Start(this, (IEnumerator)Engine.Call(this, methodName, value, false), methodName);

		public void StopCoroutine(string methodName)
		{
			foreach (var c in Engine.coroutines) if (c.owner == this && c.method == methodName) c.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (var c in Engine.coroutines) if (c.owner == this) c.done = true;
		}

		// calls the method after `time` seconds of game time
		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.now + time));
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.owner == this);
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName);
		public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => i.owner == this && i.method == methodName);
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal readonly System.Collections.Generic.Stack<IEnumerator> stack = new System.Collections.Generic.Stack<IEnumerator>();
		internal object wait;
		internal double until;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>
	/// Unity's CustomYieldInstruction is itself an IEnumerator. This one is not, and the engine
	/// loop reads keepWaiting directly each frame instead.
	/// </summary>
	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// Only isDone exists here; Unity's AsyncOperation also offers progress and the related
		/// members, which this stub does not have.
		/// </summary>
		public bool isDone { get; internal set; }
	}
}
