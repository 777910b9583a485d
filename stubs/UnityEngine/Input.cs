// Stand-in for the Unity engine's Input: mouse and touches (no keyboard), fed by the host through the
// setters below (not Unity's). Edges (mouse down/up, touch Began/Ended) are reported for one frame;
// Engine.Frame() calls EndFrame() when a frame is over.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public enum KeyCode { Z = 122 }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static bool held, wasHeld;
		static Touch[] now = new Touch[0];
		static List<Vector2> last = new List<Vector2>(); // fingers held at the end of the last frame

		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButton(int button) => button == 0 && held;
		public static bool GetMouseButtonDown(int button) => button == 0 && held && !wasHeld;
		public static bool GetMouseButtonUp(int button) => button == 0 && !held && wasHeld;

		public static Touch[] touches => (Touch[])now.Clone();
		public static int touchCount => now.Length;
		public static Touch GetTouch(int index) => now[index];

		public static bool GetKeyDown(KeyCode key) => false; // there is no keyboard here

		// host: the mouse is at POS (screen pixels, origin bottom-left); HELD = left button down.
		public static void SetMouse(Vector3 pos, bool held) { mousePosition = pos; Input.held = held; }

		// host: the fingers now on the screen (finger i at positions[i]); none = all lifted.
		// Against the last frame a finger is Began, Moved or Stationary; a lifted one is reported Ended once.
		// As on a device, the mouse follows the first finger (button 0 held while a finger is down).
		public static void SetTouches(params Vector2[] positions)
		{
			if (positions.Length > 0) mousePosition = positions[0];
			held = positions.Length > 0;
			now = Against(last, positions);
		}

		static Touch[] Against(List<Vector2> prev, Vector2[] positions)
		{
			var list = new List<Touch>();
			for (int i = 0; i < positions.Length; i++)
				list.Add(new Touch { position = positions[i], phase = i >= prev.Count ? TouchPhase.Began : prev[i] == positions[i] ? TouchPhase.Stationary : TouchPhase.Moved });
			for (int i = positions.Length; i < prev.Count; i++)
				list.Add(new Touch { position = prev[i], phase = TouchPhase.Ended });
			return list.ToArray();
		}

		// called by Engine.Frame() at the end of each frame: fingers still down stay, as Stationary.
		public static void EndFrame()
		{
			wasHeld = held;
			last = new List<Vector2>();
			foreach (var t in now) if (t.phase != TouchPhase.Ended) last.Add(t.position);
			now = Against(last, last.ToArray());
		}
	}
}
