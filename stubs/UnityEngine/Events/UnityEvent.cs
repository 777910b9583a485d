// Stand-in for the Unity engine's UnityEvent: a list of listeners called in order by Invoke.
// (No persistent, inspector-set listeners exist without scene files.)
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		[NonSerialized] List<UnityAction> listeners; // runtime listeners: not copied by Instantiate
		public void AddListener(UnityAction call) => (listeners ??= new List<UnityAction>()).Add(call);
		public int GetPersistentEventCount() => 0; // persistent listeners come from scene files, which are not here
		public void Invoke() { if (listeners != null) foreach (var l in listeners.ToArray()) l(); }
	}
}
