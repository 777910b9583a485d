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

	public bool isScrolling
	{
		get
		{
			bool flag = false;
			SpringPanel component = this.scrollPanel.GetComponent<SpringPanel>();
			if (component != null)
			{
				flag = component.enabled;
			}
			return this.scrollView.isDragging || flag;
		}
	}

	public void Awake()
	{
		this.scrollPanel = base.gameObject.transform.FindChild("dragFrame").gameObject;
		this.scrollView = this.scrollPanel.GetComponent<UIScrollView>();
	}

	public virtual void Start()
	{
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
		UIDragScrollView[] componentsInChildren = addGO.GetComponentsInChildren<UIDragScrollView>();
		for (int i = 0; i < componentsInChildren.Length; i++)
		{
			UIDragScrollView uIDragScrollView = componentsInChildren[i];
			uIDragScrollView.scrollView = this.scrollView;
			if (uIDragScrollView.gameObject.GetComponent<ScrollItemColliderFitter>() == null)
			{
				uIDragScrollView.gameObject.AddComponent<ScrollItemColliderFitter>();
			}
		}
		addGO.transform.SetParent(this.scrollPanel.transform, false);
	}

	public virtual void RemoveScrollItem(GameObject removeGO, bool isReload = true)
	{
		GameObject[] scrollItems = this.GetScrollItems();
		for (int i = 0; i < scrollItems.Length; i++)
		{
			GameObject gameObject = scrollItems[i];
			if (gameObject == removeGO)
			{
				gameObject.transform.parent = null;
				UnityEngine.Object.Destroy(gameObject);
				break;
			}
		}
		this.cachedObjectList.Clear();
		if (isReload)
		{
			this.Reload();
		}
	}

	public virtual void LayoutScrollItem()
	{
		UIScrollView.Movement movement = this.scrollView.movement;
		Vector2 one = Vector2.zero;
		int num = 0;
		GameObject[] scrollItems = this.GetScrollItems();
		for (int i = 0; i < scrollItems.Length; i++)
		{
			GameObject gameObject = scrollItems[i];
			UIWidget component = gameObject.GetComponentInChildren<UIWidget>();
			if (!(component == null))
			{
				gameObject.transform.localPosition = this.srcItemPos + one;
				Vector2 zero = Vector2.zero;
				if (movement == UIScrollView.Movement.Horizontal)
				{
					num++;
					if (num >= this.lineCount)
					{
						zero.x += this.spacing.x + component.width;
						num = 0;
						one.y = 0f;
					}
					else
					{
						zero.y += this.spacing.y + component.height;
					}
				}
				else if (movement == UIScrollView.Movement.Vertical)
				{
					num++;
					if (num >= this.lineCount)
					{
						zero.y += this.spacing.y + component.height;
						num = 0;
						one.x = 0f;
					}
					else
					{
						zero.x += this.spacing.x + component.width;
					}
				}
				one += new Vector2((!this.layoutHorizontalReverse) ? (-zero.x) : zero.x, (!this.layoutVertialReverse) ? (-zero.y) : zero.y);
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

	private void ActivateNearItems(int neighborCount)
	{
		List<GameObject> items = this.GetScrollItems().ToList<GameObject>();
		List<GameObject> list = new List<GameObject>();
		foreach (GameObject current in items)
		{
			current.SetActive(this.scrollView.panel.IsVisible(current.transform.position));
			if (current.activeSelf)
			{
				list.Add(current);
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
			int num = items.IndexOf(_this);
			if (0 < num)
			{
				neighborActivate(counter + 1, items[num - 1]);
			}
			if (num < items.Count - 1)
			{
				neighborActivate(counter + 1, items[num + 1]);
			}
		};
		if (list.Count > 0)
		{
			neighborActivate(0, list[0]);
			neighborActivate(0, list[list.Count - 1]);
		}
	}

	public GameObject[] GetScrollItems()
	{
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
			GameObject gameObject = scrollItems[i];
			gameObject.transform.parent = null;
			UnityEngine.Object.Destroy(gameObject);
		}
		this.RefreshDragPanel();
		this.cachedObjectList.Clear();
	}

	private void RefreshDragPanel()
	{
		if (this.dragPanel != null)
		{
			this.dragPanel.transform.localPosition = Vector3.zero;
			BoxCollider component = this.dragPanel.GetComponent<BoxCollider>();
			component.size = Vector3.zero;
			UIWidget component2 = this.dragPanel.GetComponent<UIWidget>();
			component2.width = 0;
			component2.height = 0;
			this.scrollView.InvalidateBounds();
			Vector3 center = this.scrollView.bounds.center;
			center.z = 100f;
			this.dragPanel.transform.localPosition = center;
			component.size = this.scrollView.bounds.size;
			component2.width = (int)component.size.x - 1;
			component2.height = (int)component.size.y - 1;
		}
	}

	public bool MoveScrollConstrainTarget(Transform targetChild)
	{
		Bounds bounds = NGUIMath.CalculateRelativeWidgetBounds(this.scrollView.panel.cachedTransform, targetChild);
		Vector3 vector = this.scrollView.panel.CalculateConstrainOffset(bounds.min, bounds.max);
		if (vector.sqrMagnitude > 0f)
		{
			this.scrollPanel.transform.localPosition += vector;
			this.scrollView.panel.clipOffset -= new Vector2(vector.x, vector.y);
			this.scrollView.UpdateScrollbars(true);
			return true;
		}
		return false;
	}
}
