/*
 * Manages the children of a dragFrame scroll view as a list of items. It lays them out in rows or
 * columns, keeps a background drag panel sized to the content, and each frame activates only the
 * items near the visible area. After items are added, Reload lays them out, recalculates bounds
 * and scrollbars, and then resizes the drag panel. GetScrollItems fixes the item order used by
 * layout and activation, and it leaves out the drag panel.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class ScrollListView : MonoBehaviour
{
	public UIScrollView scrollView
	{
		get;
		private set;
	}

	public GameObject scrollPanel
	{
		get;
		private set;
	}

	public int lineCount = 1;

	public Vector2 spacing = Vector2.zero;

	public Vector2 srcItemPos = Vector2.zero;

	public bool layoutVertialReverse;

	public bool layoutHorizontalReverse;

	private List<GameObject> cachedObjectList = new List<GameObject>();

	public GameObject dragPanelPrefab;

	private GameObject dragPanel;

	private Sprite scrollBarSprite;

	public bool CheckActivateInViews = true;

	/// <summary>
	/// True while the user drags or a SpringPanel on the content is still animating.
	/// </summary>
	public bool isScrolling
	{
		get
		{
			bool isSpringMoving = false;
			SpringPanel springPanel = this.scrollPanel.GetComponent<SpringPanel>();
			if (springPanel != null)
			{
				isSpringMoving = springPanel.enabled;
			}
			return this.scrollView.isDragging || isSpringMoving;
		}
	}

	public void Awake()
	{
		// Must run before any other member, since they all read scrollPanel or scrollView.
		this.scrollPanel = base.gameObject.transform.FindChild("dragFrame").gameObject;
		this.scrollView = this.scrollPanel.GetComponent<UIScrollView>();
	}

	public virtual void Start()
	{
		// The drag panel is created once and parented like an item, but GetScrollItems skips it,
		// so it is never laid out.
		if (this.dragPanelPrefab != null && this.dragPanel == null)
		{
			this.dragPanel = (UnityEngine.Object.Instantiate(this.dragPanelPrefab) as GameObject);
			this.AddScrollItem(this.dragPanel);
		}
		this.Reload();
	}

	[ContextMenu("Reload")]
	public void Reload()
	{
		this.Reload(true);
	}

	public void Reload(bool isResetScroll)
	{
		this.LayoutScrollItem();
		this.scrollView.InvalidateBounds();
		if (isResetScroll)
		{
			this.scrollView.ResetPosition();
		}
		this.scrollView.showScrollBars = UIScrollView.ShowCondition.Always;
		if (this.scrollView.verticalScrollBar != null && this.scrollView.verticalScrollBar.foregroundWidget != null)
		{
			this.scrollView.verticalScrollBar.foregroundWidget.ResizeCollider();
			// A scrollbar thumb is enabled only when the content can actually move in that
			// direction.
			this.scrollView.verticalScrollBar.foregroundWidget.enabled = this.scrollView.shouldMoveVertically;
		}
		if (this.scrollView.horizontalScrollBar != null && this.scrollView.horizontalScrollBar.foregroundWidget != null)
		{
			this.scrollView.horizontalScrollBar.foregroundWidget.ResizeCollider();
			this.scrollView.horizontalScrollBar.foregroundWidget.enabled = this.scrollView.shouldMoveHorizontally;
		}
		this.scrollView.UpdateScrollbars();
		this.RefreshDragPanel();
	}

	public virtual void AddScrollItem(GameObject addGO)
	{
		// Every drag handler in the new item is pointed at this scroll view, and each one gets a
		// single ScrollItemColliderFitter.
		UIDragScrollView[] dragScrollViews = addGO.GetComponentsInChildren<UIDragScrollView>();
		for (int i = 0; i < dragScrollViews.Length; i++)
		{
			UIDragScrollView dragScrollView = dragScrollViews[i];
			dragScrollView.scrollView = this.scrollView;
			if (dragScrollView.gameObject.GetComponent<ScrollItemColliderFitter>() == null)
			{
				dragScrollView.gameObject.AddComponent<ScrollItemColliderFitter>();
			}
		}
		addGO.transform.SetParent(this.scrollPanel.transform, false);
	}

	public virtual void RemoveScrollItem(GameObject removeGO, bool isReload = true)
	{
		GameObject[] scrollItems = this.GetScrollItems();
		for (int i = 0; i < scrollItems.Length; i++)
		{
			GameObject scrollItem = scrollItems[i];
			if (scrollItem == removeGO)
			{
				// Detaching comes first because Destroy is deferred to the end of the frame;
				// otherwise the following Reload would still find the item as a child.
				scrollItem.transform.parent = null;
				UnityEngine.Object.Destroy(scrollItem);
				break;
			}
		}
		this.cachedObjectList.Clear();
		if (isReload)
		{
			this.Reload();
		}
	}

	/// <summary>
	/// Fills lineCount slots across before stepping to the next line. Steps go left and down by
	/// default, and each reverse flag flips one axis. For Vertical movement with lineCount 2,
	/// spacing (10,10) and 100x50 widgets, items land at (0,0), (-110,0) and (0,-60). Any other
	/// movement stacks all items at srcItemPos.
	/// </summary>
	public virtual void LayoutScrollItem()
	{
		UIScrollView.Movement movement = this.scrollView.movement;
		Vector2 offset = Vector2.zero;
		int lineIndex = 0;
		GameObject[] scrollItems = this.GetScrollItems();
		for (int i = 0; i < scrollItems.Length; i++)
		{
			GameObject scrollItem = scrollItems[i];
			UIWidget widget = scrollItem.GetComponentInChildren<UIWidget>();
			// Items without any UIWidget stay where they are and take no slot.
			if (!(widget == null))
			{
				scrollItem.transform.localPosition = this.srcItemPos + offset;
				Vector2 step = Vector2.zero;
				if (movement == UIScrollView.Movement.Horizontal)
				{
					lineIndex++;
					if (lineIndex >= this.lineCount)
					{
						step.x += this.spacing.x + widget.width;
						lineIndex = 0;
						offset.y = 0f;
					}
					else
					{
						step.y += this.spacing.y + widget.height;
					}
				}
				else if (movement == UIScrollView.Movement.Vertical)
				{
					lineIndex++;
					if (lineIndex >= this.lineCount)
					{
						step.y += this.spacing.y + widget.height;
						lineIndex = 0;
						offset.x = 0f;
					}
					else
					{
						step.x += this.spacing.x + widget.width;
					}
				}
				offset += new Vector2((!this.layoutHorizontalReverse) ? (-step.x) : step.x, (!this.layoutVertialReverse) ? (-step.y) : step.y);
			}
		}
	}

	protected void Update()
	{
		if (this.CheckActivateInViews)
		{
			this.ActivateNearItems(3);
		}
	}

	/// <summary>
	/// Activates only items whose position is inside the panel, then walks up to neighborCount
	/// steps both ways from the first and last visible items. With items 5 to 8 visible and a count
	/// of 3, items 2 to 11 end up active. If nothing is visible, every item stays inactive.
	/// </summary>
	private void ActivateNearItems(int neighborCount)
	{
		List<GameObject> items = this.GetScrollItems().ToList<GameObject>();
		List<GameObject> visibleItems = new List<GameObject>();
		foreach (GameObject current in items)
		{
			current.SetActive(this.scrollView.panel.IsVisible(current.transform.position));
			if (current.activeSelf)
			{
				visibleItems.Add(current);
			}
		}
		Action<int, GameObject> neighborActivate = null;
		neighborActivate = delegate(int counter, GameObject _this)
		{
			if (neighborCount < counter)
			{
				return;
			}
			_this.SetActive(true);
			int index = items.IndexOf(_this);
			if (0 < index)
			{
				neighborActivate(counter + 1, items[index - 1]);
			}
			if (index < items.Count - 1)
			{
				neighborActivate(counter + 1, items[index + 1]);
			}
		};
		if (visibleItems.Count > 0)
		{
			neighborActivate(0, visibleItems[0]);
			neighborActivate(0, visibleItems[visibleItems.Count - 1]);
		}
	}

	public GameObject[] GetScrollItems()
	{
		// Destroyed entries compare equal to null and are pruned. New children are appended in
		// hierarchy order after the cached ones.
		this.cachedObjectList = (from i in this.cachedObjectList
		where i != null
		select i).ToList<GameObject>();
		foreach (Transform child in this.scrollPanel.transform)
		{
			if (!(child.gameObject == this.dragPanel) && !this.cachedObjectList.Any((GameObject i) => i.gameObject == child.gameObject))
			{
				this.cachedObjectList.Add(child.gameObject);
			}
		}
		return this.cachedObjectList.ToArray();
	}

	public void DestroyScrollItems()
	{
		GameObject[] scrollItems = this.GetScrollItems();
		for (int i = 0; i < scrollItems.Length; i++)
		{
			GameObject scrollItem = scrollItems[i];
			scrollItem.transform.parent = null;
			UnityEngine.Object.Destroy(scrollItem);
		}
		this.RefreshDragPanel();
		this.cachedObjectList.Clear();
	}

	private void RefreshDragPanel()
	{
		// The panel is shrunk to zero first so its own size does not enlarge the bounds it is then
		// fitted to.
		if (this.dragPanel != null)
		{
			this.dragPanel.transform.localPosition = Vector3.zero;
			BoxCollider boxCollider = this.dragPanel.GetComponent<BoxCollider>();
			boxCollider.size = Vector3.zero;
			UIWidget widget = this.dragPanel.GetComponent<UIWidget>();
			widget.width = 0;
			widget.height = 0;
			this.scrollView.InvalidateBounds();
			Vector3 center = this.scrollView.bounds.center;
			center.z = 100f;
			this.dragPanel.transform.localPosition = center;
			boxCollider.size = this.scrollView.bounds.size;
			widget.width = (int)boxCollider.size.x - 1;
			widget.height = (int)boxCollider.size.y - 1;
		}
	}

	public bool MoveScrollConstrainTarget(Transform targetChild)
	{
		// Finds how far the content must shift to bring targetChild inside the clip area. The
		// content moves by that offset while clipOffset moves the opposite way; false means no
		// shift was needed.
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.scrollView.panel.cachedTransform, targetChild);
		Vector3 constrainOffset = this.scrollView.panel.CalculateConstrainOffset(bounds.min, bounds.max);
		if (constrainOffset.sqrMagnitude > 0f)
		{
			this.scrollPanel.transform.localPosition += constrainOffset;
			this.scrollView.panel.clipOffset -= new Vector2(constrainOffset.x, constrainOffset.y);
			this.scrollView.UpdateScrollbars(true);
			return true;
		}
		return false;
	}
}
