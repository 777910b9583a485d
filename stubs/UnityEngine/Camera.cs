// Stand-in for the Unity engine's Screen and Camera: a fixed portrait screen and orthographic cameras
// looking down their local +z axis (screen <-> world <-> viewport conversions, rays for Physics).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width => 640;
		public static int height => 1136;
	}

	public class Camera : Behaviour
	{
		const float nearClipPlane = 0.3f; // rays start on the near plane, as Unity's do
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;

		// the first enabled camera on an active object tagged "MainCamera"
		public static Camera main
		{
			get
			{
				foreach (var c in Object.FindObjectsOfType<Camera>())
					if (c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		public Rect pixelRect
		{
			get
			{
				float w = targetTexture != null ? targetTexture.width : Screen.width, h = targetTexture != null ? targetTexture.height : Screen.height;
				return new Rect(rect.x * w, rect.y * h, rect.width * w, rect.height * h);
			}
		}
		public int pixelWidth => (int)pixelRect.width;
		public int pixelHeight => (int)pixelRect.height;

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float aspect = pixelRect.width / pixelRect.height;
			var local = new Vector3((v.x * 2 - 1) * orthographicSize * aspect, (v.y * 2 - 1) * orthographicSize, v.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			var r = pixelRect;
			return ViewportToWorldPoint(new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			var r = pixelRect;
			var local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			float aspect = r.width / r.height;
			return new Vector3(r.x + (local.x / (orthographicSize * aspect) + 1) / 2 * r.width,
				r.y + (local.y / orthographicSize + 1) / 2 * r.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			p.z = nearClipPlane;
			return new Ray(ScreenToWorldPoint(p), transform.rotation * new Vector3(0, 0, 1));
		}
	}
}
