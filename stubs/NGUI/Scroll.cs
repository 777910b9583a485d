// Stand-in for the NGUI UI library's panels and scrolling (UIPanel, UIScrollView, UIProgressBar, UIDragScrollView,
// UICenterOnChild, SpringPanel, UIGrid) and its helpers NGUITools and NGUIMath. Nothing is drawn: a panel clips to
// a rectangle in its own space, and scrolling moves the panel while its clip offset moves back the other way.
using System;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	// clip rectangle: x, y = centre, z, w = size (a zero size means no clipping)
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;

	public Transform cachedTransform { get { return transform; } }

	bool clipped { get { return baseClipRegion.z > 0f && baseClipRegion.w > 0f; } }

	Vector2 clipMin { get { return new Vector2(baseClipRegion.x + clipOffset.x - baseClipRegion.z / 2, baseClipRegion.y + clipOffset.y - baseClipRegion.w / 2); } }
	Vector2 clipMax { get { return new Vector2(baseClipRegion.x + clipOffset.x + baseClipRegion.z / 2, baseClipRegion.y + clipOffset.y + baseClipRegion.w / 2); } }

	public Vector2 clipCenter { get { return (clipMin + clipMax) * 0.5f; } }

	public bool IsVisible(Vector3 worldPos)
	{
		if (!clipped) return true;
		Vector3 p = transform.InverseTransformPoint(worldPos);
		Vector2 min = clipMin, max = clipMax;
		return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
	}

	// how far the panel must move to bring [min, max] (panel space) inside the clip rectangle
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		if (!clipped) return Vector3.zero;
		Vector2 cmin = clipMin, cmax = clipMax;
		return new Vector3(Constrain(min.x, max.x, cmin.x, cmax.x), Constrain(min.y, max.y, cmin.y, cmax.y), 0f);
	}

	static float Constrain(float min, float max, float cmin, float cmax)
	{
		if (max - min > cmax - cmin) return cmax - max > 0f ? cmax - max : (cmin - min < 0f ? cmin - min : 0f);
		if (min < cmin) return cmin - min;
		if (max > cmax) return cmax - max;
		return 0f;
	}

	// moves the content by `delta` in panel space, keeping the clip rectangle where it is on screen
	public void MoveContent(Vector3 delta)
	{
		transform.localPosition += delta;
		clipOffset -= new Vector2(delta.x, delta.y);
	}
}

public class UIProgressBar : MonoBehaviour
{
	public UIWidget foregroundWidget;
	public float value;
}

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
	public enum ShowCondition { Always, OnlyIfNeeded, WhenDragging }

	public Movement movement = Movement.Horizontal;
	public Vector2 customMovement = new Vector2(1f, 0f);
	public ShowCondition showScrollBars = ShowCondition.OnlyIfNeeded;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public Action onDragStarted;
	public UICenterOnChild centerOnChild;

	public bool isDragging { get; private set; }

	Bounds mBounds;
	bool mBoundsValid;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	public Vector2 moveScale
	{
		get
		{
			switch (movement)
			{
				case Movement.Horizontal: return new Vector2(1f, 0f);
				case Movement.Vertical: return new Vector2(0f, 1f);
				case Movement.Unrestricted: return Vector2.one;
				default: return customMovement;
			}
		}
	}

	// the content's widgets, in panel space
	public Bounds bounds
	{
		get
		{
			if (!mBoundsValid)
			{
				mBounds = NGUIMath.CalculateRelativeWidgetBounds(transform, transform);
				mBoundsValid = true;
			}
			return mBounds;
		}
	}

	public void InvalidateBounds() { mBoundsValid = false; }

	public bool shouldMoveHorizontally { get { return moveScale.x != 0f && bounds.size.x > panel.baseClipRegion.z; } }
	public bool shouldMoveVertically { get { return moveScale.y != 0f && bounds.size.y > panel.baseClipRegion.w; } }

	// content's top left corner to the clip rectangle's top left corner
	public void ResetPosition()
	{
		InvalidateBounds();
		UIPanel p = panel;
		if (p.baseClipRegion.z <= 0f || p.baseClipRegion.w <= 0f) return;
		Bounds b = bounds;
		Vector2 c = p.clipCenter, m = moveScale;
		float dx = m.x != 0f ? c.x - p.baseClipRegion.z / 2 - b.min.x : 0f;
		float dy = m.y != 0f ? c.y + p.baseClipRegion.w / 2 - b.max.y : 0f;
		p.MoveContent(new Vector3(dx, dy, 0f));
		UpdateScrollbars(false);
	}

	// each bar's value: 0 at the content's start (left / top), 1 at its end
	public void UpdateScrollbars(bool recalculateBounds = true)
	{
		if (recalculateBounds) InvalidateBounds();
		Bounds b = bounds;
		UIPanel p = panel;
		Vector2 c = p.clipCenter;
		if (horizontalScrollBar != null)
			horizontalScrollBar.value = Fraction(c.x - p.baseClipRegion.z / 2 - b.min.x, b.size.x - p.baseClipRegion.z);
		if (verticalScrollBar != null)
			verticalScrollBar.value = Fraction(b.max.y - c.y - p.baseClipRegion.w / 2, b.size.y - p.baseClipRegion.w);
	}

	static float Fraction(float moved, float range) { return range > 0f ? Mathf.Clamp(moved / range, 0f, 1f) : 0f; }

	// NGUI's touch: OnPress(true), OnDrag(delta)..., OnPress(false), forwarded by UIDragScrollView
	public void Press(bool pressed)
	{
		if (pressed || !isDragging) return;
		isDragging = false;
		if (centerOnChild != null)
		{
			centerOnChild.Recenter();
			return;
		}
		Bounds b = bounds;
		Vector3 off = panel.CalculateConstrainOffset(b.min, b.max);
		Vector2 m = moveScale;
		off = new Vector3(m.x != 0f ? off.x : 0f, m.y != 0f ? off.y : 0f, 0f);
		if (off.sqrMagnitude > 0f) SpringPanel.Begin(gameObject, transform.localPosition + off, 13f);
	}

	public void Drag(Vector2 delta)
	{
		if (!isDragging)
		{
			isDragging = true;
			if (onDragStarted != null) onDragStarted();
		}
		Vector2 m = moveScale;
		panel.MoveContent(new Vector3(delta.x * m.x, delta.y * m.y, 0f));
		UpdateScrollbars(false);
	}
}

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void OnPress(bool pressed) { if (scrollView != null) scrollView.Press(pressed); }
	void OnDrag(Vector2 delta) { if (scrollView != null) scrollView.Drag(delta); }
}

// Springs its scroll view's panel so that the chosen child sits at the clip rectangle's centre.
public class UICenterOnChild : MonoBehaviour
{
	public float springStrength = 8f;
	public GameObject centeredObject { get; private set; }

	UIScrollView mScrollView;

	UIScrollView scrollView
	{
		get
		{
			if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
			return mScrollView;
		}
	}

	// a released drag recenters through the scroll view
	void Start() { if (scrollView != null) scrollView.centerOnChild = this; }

	public void Recenter()
	{
		UIPanel p = scrollView.panel;
		Vector2 c = p.clipCenter;
		Transform best = null;
		float bestDist = float.MaxValue;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeInHierarchy) continue;
			Vector3 local = p.cachedTransform.InverseTransformPoint(child.position);
			float d = (new Vector2(local.x, local.y) - c).sqrMagnitude;
			if (d < bestDist) { bestDist = d; best = child; }
		}
		if (best != null) CenterOn(best);
	}

	public void CenterOn(Transform target)
	{
		UIPanel p = scrollView.panel;
		Vector3 local = p.cachedTransform.InverseTransformPoint(target.position);
		Vector2 c = p.clipCenter, m = scrollView.moveScale;
		Vector3 off = new Vector3(m.x != 0f ? c.x - local.x : 0f, m.y != 0f ? c.y - local.y : 0f, 0f);
		centeredObject = target.gameObject;
		SpringPanel.Begin(p.gameObject, p.cachedTransform.localPosition + off, springStrength);
	}
}

// Moves a panel towards `target` a little each frame, then turns itself off.
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;
	bool mBegun;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.mBegun = true;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		if (!mBegun) { enabled = false; return; }
		Vector3 now = transform.localPosition;
		Vector3 next = now + (target - now) * Mathf.Min(1f, strength * Time.deltaTime);
		if ((target - next).sqrMagnitude < 0.01f) next = target;
		GetComponent<UIPanel>().MoveContent(next - now);
		if (next == target) enabled = false;
	}
}

// Lays its active children out in cells, rows of maxPerLine (0 = one row), from the top left.
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public int maxPerLine;

	public void Reposition()
	{
		int i = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
			child.localPosition = new Vector3(x * cellWidth, -y * cellHeight, child.localPosition.z);
			i++;
		}
	}
}

public static class NGUITools
{
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}
}

public static class NGUIMath
{
	// the box around the enabled widgets under `content`, in `relativeTo`'s space (widgets are centred on their object)
	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			for (int i = 0; i < 4; i++)
			{
				Vector3 corner = new Vector3((i % 2 == 0 ? -0.5f : 0.5f) * w.width, (i < 2 ? -0.5f : 0.5f) * w.height, 0f);
				Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corner));
				if (!any) { min = max = p; any = true; }
				min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
				max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
			}
		}
		return new Bounds((min + max) * 0.5f, max - min);
	}
}
