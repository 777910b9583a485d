/*
 * Fills the six icon slots houseCat00 to houseCat05 from the home data's house cat list, with the
 * entry whose cat_id is 3 placed first. Each slot gets a cat id, 0 for an empty slot within the
 * user's catMax, or -1 for a slot beyond it.
 */
using System.Collections.Generic;
using UnityEngine;

public class HouseCatMenu : MonoBehaviour {

	protected void Start()
	{
		this.SetupCatIcons ();
	}

	private void SetupCatIcons()
	{
		int enableSlotSize = LoadDataBase<UserData>.Instance.status.catMax;
		var houseCatData = LoadDataBase<HomeData>.Instance.houseCatData;
		List<object> catDataSortedList = new List<object>();
		var inuCatData = houseCatData.Find(i => {
			var dbResult = new DBResult(i as Dictionary<string, object>);
			return dbResult.getValue("cat_id", 0) == 3;
		});
		if (inuCatData != null)
		{
			catDataSortedList.Add (inuCatData);
		}
		foreach (var catData in houseCatData) {
			var result = new DBResult(catData as Dictionary<string, object>);
			if (result.getValue("cat_id", 0) != 3) {
				catDataSortedList.Add (catData);
			}
		}
		// For example, with two cats and catMax 4, slots 0–1 get cat ids, slots 2–3 get 0 and
		// slots 4–5 get -1.
		for(int i = 0; i < 6; i++){
			var iconObj = this.transform.FindDeepChild("houseCat" + i.ToString("00")).gameObject;
			if (i < catDataSortedList.Count)
			{
				var result = new DBResult(catDataSortedList [i] as Dictionary<string, object>);
				// Setup only stores the id, so it must run before that icon's Start builds the
				// view.
				HouseCatSelectableItem.Setup(iconObj, result.getValue("cat_id", 0));
			}
			else if (i < enableSlotSize)
			{
				HouseCatSelectableItem.Setup(iconObj, 0);
			}
			else
			{
				HouseCatSelectableItem.Setup(iconObj, -1);
			}
		}
	}
}
