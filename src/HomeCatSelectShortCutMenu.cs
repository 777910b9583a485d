/*
 * Shortcut menu for one selected cat, created through catSelectPopup, which writes the cat's id
 * and name into the instance right after Instantiate. Unity runs Start later, before the object's
 * first Update, so Start and its button listeners see those values. Start wires the detail and
 * dress buttons. It also passes the selected cat's love levels to the house-cat toggle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class HomeCatSelectShortCutMenu : MonoBehaviour {
	private int selectCatId     = -1;
	private string selectCatName = string.Empty;

	public GameObject popUpDialogPrefab;
	
	protected void Start () {
		var collectionButton = this.transform.FindChild("buttonCollection").GetComponent<SimpleButton>();
		collectionButton.onClickEvent.AddListener(() => {
			LoadDataBase<CatDetailData>.Instance.moveCatDetail(selectCatId);
		});

		//着せ替え
		var dressButton = this.transform.FindChild("buttonDressList").GetComponent<SimpleButton>();
		dressButton.onClickEvent.AddListener(() => {
			// Dress data and home mode are set before dressInit, so dressInit runs with the cat
			// already chosen.
			LoadDataBase<DressData>.Instance.selectCatId = selectCatId;
			LoadDataBase<DressData>.Instance.selectCatName = selectCatName;
			LoadDataBase<HomeData>.Instance.HomeMode = HomeData.Mode.Default;
			LoadDataBase<DressData>.Instance.dressInit(null);
		});


		var houseCatToggle = this.transform.FindChild ("buttonHouseCat").GetComponent<ButtonToggleHouseCat> ();
		// Visiting cats and house cats are searched together as raw dictionaries. The first entry
		// whose cat_id equals selectCatId supplies cat_love_lv and house_cat_love_lv.
		var catDatas = new List<object>(LoadDataBase<HomeData>.Instance.cameCatData);
		catDatas.AddRange (LoadDataBase<HomeData>.Instance.houseCatData);
		var current = catDatas.Find(i => {
			DBResult d = new DBResult(i as IDictionary<string, object>);  
			return d.getValue<int>("cat_id") == selectCatId;
		});
		DBResult currentCat = new DBResult (current as IDictionary<string, object>);
		houseCatToggle.SetCatStatus (selectCatId,currentCat.getValue<int> ("cat_love_lv"),currentCat.getValue<int> ("house_cat_love_lv"));
	}

	public static HomeCatSelectShortCutMenu catSelectPopup(GameObject dialogPrefab ,int catId ,string catName) {
		var dialogObject = Instantiate (dialogPrefab) as GameObject;
		// Searches children because the component may sit below the prefab root.
		HomeCatSelectShortCutMenu dialog = dialogObject.GetComponentInChildren<HomeCatSelectShortCutMenu> ();
		dialog.selectCatId = catId;
		dialog.selectCatName = catName;
		return dialog;
	}

}
