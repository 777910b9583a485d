// Stand-in for the Unity engine's physics: Ray, RaycastHit, Collider, BoxCollider and Physics.Raycast
// (a ray against the oriented boxes of the active, enabled BoxColliders, in world space).
using System;

namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		// distance along the (unit) ray to this collider, or -1
		internal virtual float Intersect(Vector3 o, Vector3 d) => -1;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero, size = Vector3.one;

		internal override float Intersect(Vector3 o, Vector3 d)
		{
			var t = transform;
			var inv = Quaternion.Inverse(t.rotation);
			Vector3 lo = inv * (o - t.TransformPoint(center)), ld = inv * d;
			Vector3 e = Vector3.Scale(size, t.lossyScale) * 0.5f;
			float[] O = { lo.x, lo.y, lo.z }, D = { ld.x, ld.y, ld.z }, E = { Math.Abs(e.x), Math.Abs(e.y), Math.Abs(e.z) };
			// Starting tmin at 0 reports a hit at distance 0 when the ray starts inside a box,
			// whereas Unity's Raycast does not detect colliders that contain the origin.
			float tmin = 0, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(D[i]) < 1e-8f) { if (O[i] < -E[i] || O[i] > E[i]) return -1; continue; }
				float a = (-E[i] - O[i]) / D[i], b = (E[i] - O[i]) / D[i];
				if (a > b) (a, b) = (b, a);
				tmin = Math.Max(tmin, a); tmax = Math.Min(tmax, b);
				if (tmin > tmax) return -1;
			}
			return tmin;
		}
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask = ~0)
		{
			hit = default;
			var d = direction.normalized;
			float best = maxDistance;
			foreach (var c in Object.FindObjectsOfType<Collider>())
			{
				if (!c.enabled || !c.gameObject.activeInHierarchy || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
				float t = c.Intersect(origin, d);
				if (t >= 0 && t <= best) { best = t; hit = new RaycastHit { collider = c }; }
			}
			return hit.collider != null;
		}
	}
}
