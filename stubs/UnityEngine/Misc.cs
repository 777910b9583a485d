// Stand-in for the Unity engine's renderers, materials, Animator/Animation, UnityException, Gizmos, GUI,
// SystemInfo, NetworkReachability and Random. Nothing is drawn; renderers keep their settings, animators their
// parameters (no animation controller asset is loaded, so an Animator is in no state).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		[NonSerialized] Material mat; // runtime state: a clone gets its own
		public Material material => mat ??= new Material();
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;

		// the sprite's box placed and scaled like this object (rotation left out)
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return base.bounds;
				var b = sprite.bounds;
				var s = transform.lossyScale;
				var size = Vector3.Scale(b.size, s);
				return new Bounds(transform.TransformPoint(b.center), new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
			}
		}
	}

	public struct AnimatorStateInfo
	{
		internal string fullName;
		public bool IsName(string name) => name == fullName;
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
		[NonSerialized] Dictionary<string, bool> bools; // runtime state: a clone gets its own
		string state = "";
		public void SetBool(string name, bool value) => (bools ??= new Dictionary<string, bool>())[name] = value;
		public bool GetBool(string name) => bools != null && bools.TryGetValue(name, out var v) && v;
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { fullName = state };
	}

	public class AnimationState
	{
		public float speed = 1, time;
	}

	public class Animation : Behaviour
	{
		[NonSerialized] Dictionary<string, AnimationState> states; // runtime state: a clone gets its own
		public AnimationState this[string name] => (states ??= new Dictionary<string, AnimationState>()).TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
		public bool Play(string name) { this[name].time = 0; return true; } // plays from the start; nothing is animated here
	}

	public class UnityException : Exception
	{
	}

	public static class Gizmos
	{
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class GUI
	{
		// nothing clicks immediate-mode GUI here
		public static bool Button(Rect position, string text) => false;
	}

	public static class SystemInfo
	{
		public static string operatingSystem => RuntimeInformation.OSDescription;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Random
	{
		static readonly System.Random rng = new System.Random();
		public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
		public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
	}
}
