// Stand-in for the Unity engine's UnityEvent: a list of listeners called in order by Invoke. Persistent
// listeners (what a scene or prefab file sets; here the example) are copied by Instantiate, their target
// remapped into the clone; listeners added at run time are not.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> persistent = new List<UnityAction>();
		[NonSerialized] List<UnityAction> listeners; // runtime listeners: not copied by Instantiate
		public void AddListener(UnityAction call) => (listeners ??= new List<UnityAction>()).Add(call);
		public void AddPersistentListener(UnityAction call) => persistent.Add(call);
		public int GetPersistentEventCount() => persistent.Count;
		public void Invoke()
		{
			foreach (var l in persistent.ToArray()) l();
			if (listeners != null) foreach (var l in listeners.ToArray()) l();
		}
	}
}
