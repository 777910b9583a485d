/*
 * Tracks which of three tab objects is selected and reports the filters that tab stands for.
 * Selecting a tab shows only the tab object whose name equals the selection. It then raises
 * OnUpdateTabItemEvent with that tab's item types and payment types.
 */
using System;
using UnityEngine;

public class ShopItemWindow : MonoBehaviour
{
	private string selectTab;

	private GameObject objTabButton0;

	private GameObject objTabButton1;

	private GameObject objTabButton2;

	public event Action<int[], int[]> OnUpdateTabItemEvent;

	private void Awake()
	{
		this.objTabButton0 = base.transform.FindChild("tab0").gameObject;
		this.objTabButton1 = base.transform.FindChild("tab1").gameObject;
		this.objTabButton2 = base.transform.FindChild("tab2").gameObject;
	}

	public void SetShopMode(ShopMain.Mode shopMode)
	{
		// Weapon mode always opens tab0; other modes use the tab name stored in ShopData.
		string tabGameObjectName = (shopMode != ShopMain.Mode.WEAPON) ? LoadDataBase<ShopData>.Instance.FirstSelectTabName : "tab0";
		this.ActivateTab(tabGameObjectName);
	}

	public void ActivateTab(string tabGameObjectName)
	{
		this.selectTab = tabGameObjectName;
		this.UpdateView();
	}

	public void UpdateView()
	{
		this.SetTabStat(this.objTabButton0);
		this.SetTabStat(this.objTabButton1);
		this.SetTabStat(this.objTabButton2);
		if (this.OnUpdateTabItemEvent != null)
		{
			// Listeners receive freshly built arrays each time, so changing them does not affect
			// later calls.
			this.OnUpdateTabItemEvent(ShopItemWindow.getItemTypeArrayFromTabType(this.selectTab), ShopItemWindow.getPaymentTypeArrayFromTabType(this.selectTab));
		}
	}

	private void SetTabStat(GameObject tabButton)
	{
		tabButton.SetActive(this.selectTab == tabButton.name);
	}

	public static int[] getItemTypeArrayFromTabType(string tabGameObjectName)
	{
		switch (tabGameObjectName)
		{
		// tab0 pairs item type 2 with payment type 1, while tab1 and tab2 both allow payment types
		// 2 and 3.
		case "tab0":
			return new int[]
			{
				2
			};
		case "tab1":
			return new int[]
			{
				1,
				2,
				3,
				4,
				6,
				7
			};
		case "tab2":
			return new int[]
			{
				5,
				8,
				10
			};
		// An unknown name logs an error and returns an empty array.
		default:
			Debug.LogError("not implement tab type. tab = " + tabGameObjectName);
			return new int[0];
		}
	}

	public static int[] getPaymentTypeArrayFromTabType(string tabGameObjectName)
	{
		switch (tabGameObjectName)
		{
		case "tab0":
			return new int[]
			{
				1
			};
		case "tab1":
			return new int[]
			{
				2,
				3
			};
		case "tab2":
			return new int[]
			{
				2,
				3
			};
		default:
			Debug.LogError("not implement tab type. tab = " + tabGameObjectName);
			return new int[0];
		}
	}
}
