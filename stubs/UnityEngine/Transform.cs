// Stand-in for the Unity engine's Transform: the hierarchy (parent, children, Find by path) and local
// position/rotation/scale, with world values following the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Transform() { }

		public Transform parent { get => parentT; set => SetParent(value, true); }

		// keeps the world position, rotation and scale unless worldPositionStays is false
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				var ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			Engine.Refresh(gameObject);
		}

		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}

		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

		public Matrix4x4 localToWorldMatrix => Matrix4x4.TRS(position, rotation, lossyScale);

		public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		// moves along this object's own axes
		public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		// the child at the path "a/b/c"; on a bare object a missing one is made (bare too)
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				var next = t.children.Find(c => c.name == part);
				if (next == null)
				{
					if (!t.gameObject.bare) return null;
					next = new GameObject(part) { bare = true }.transform;
					next.SetParent(t, false);
				}
				t = next;
			}
			return t;
		}

		public Transform FindChild(string name) => Find(name);
	}
}
