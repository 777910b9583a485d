/*
 * Wires three child buttons, found by name, to start-up calls on shared LoadDataBase instances for
 * collection, album and house-cat data. The listeners pass nothing from this object; they only
 * call the matching initializer.
 */
using UnityEngine;
public class CatSecondMenu : MonoBehaviour
{
	protected void Start ()
	{
		//コレクション
		var buttonCollection = this.transform.FindChild("buttonCollection").GetComponent<SimpleButton>();
		buttonCollection.onClickEvent.AddListener(() => {
			LoadDataBase<CollectionData>.Instance.collectionInit();
		});
		//アルバム
		var buttonAlbum = this.transform.FindChild("buttonAlbum").GetComponent<SimpleButton>();
		buttonAlbum.onClickEvent.AddListener(() => {
			LoadDataBase<AlbumData>.Instance.initAlbum();
		});

		//家ネコ
		var buttonHouseCat = this.transform.FindChild("buttonHouseCat").GetComponent<SimpleButton>();
		buttonHouseCat.onClickEvent.AddListener(() => {
			LoadDataBase<HouseCatData>.Instance.Init();
		});
	}
}
