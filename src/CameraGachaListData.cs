using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// CameraGachaListData
/// </summary>
public class CameraGachaListData: LoadDataBase<CameraGachaListData> {

	// Callbacks
	private VoidCallback callback; // Load completed callback

	public List<CAMERA_GACHA_LIST_ITEM_DATA> catDataList = new List<CAMERA_GACHA_LIST_ITEM_DATA>() ;

	/// <summary>
	/// Returns the amount of items in the cat data list.
	/// </summary>
	/// <value>The count.</value>
	public int count {
		get {
			return catDataList.Count;
		}
	}

	/// <summary>
	/// Initializes the camera gacha list.
	/// </summary>
	public void initCameraGachaList(int color, int rank, VoidCallback callback = null, bool fOnlySR = false, bool fFreeTime = false) {
		// The loading indicator shown here is hidden only at the end of gotoCameraGachaList, after
		// the callback has run.
		NowLoading.setVisible(true);

		// Set the callbacks
		this.callback = callback;

		Hashtable param = new Hashtable() {
			{"uniqueID", SceneBase.UUID},
			{"cameraColor", color},
			{"rank", rank},

			// Should cat color be impossible?
			{"colorImpossible", 0},

			// is flag recieve SR
			{"onlySR", (fOnlySR) ? 1 : 0},
			{"freeTime", (fFreeTime) ? 1 : 0}
		};
		SceneBase.dbAccessor.loadStart("initCameraGachaList", "CameraLot", param, gotoCameraGachaList );
	}

	private void gotoCameraGachaList (DBResult res)
	{
		Debug.Log("gotoCameraGachaList");

		DBResult result = res.getNestResult("result");

	    // asset
	    TaskAsset task = new TaskAsset();

		var DataCamera = (List<object>)result["DataCamera"];

		// The list is replaced rather than appended to, so reloading never duplicates entries.
		this.catDataList = new List<CAMERA_GACHA_LIST_ITEM_DATA>();
		foreach (var cat_data in DataCamera) {

			CAMERA_GACHA_LIST_ITEM_DATA listItem = new CAMERA_GACHA_LIST_ITEM_DATA();
			listItem.cat_data = new DB_LIST_DATA_CAT(cat_data);

			catDataList.Add(listItem);
		}


		// default order
		sortData (0);


		// The callback runs while the loading indicator is still visible.
		if(callback != null) { callback(); }

		NowLoading.setVisible(false);
	}



	public void sortData(int type = 0){
		// The key is rarity * 10000 + cat_id, sorted descending. Rarity 3 with id 12 gives 30012,
		// which ranks above rarity 2 with id 9999 (29999). Rarity leads only while ids stay below
		// 10000. The type argument has no effect.
		catDataList.Sort((x, y) => sortOrder((x.cat_data.rarity * 10000)+x.cat_data.cat_id, (y.cat_data.rarity * 10000)+y.cat_data.cat_id, false));
	}
	private int sortOrder(int x, int y, bool asc){
		return ((asc)? x - y: y - x);
	}

}
