/*
 * Fetches one cat's detail data from the Collection API, stores it in targetCatData, then opens
 * the collectionCatDetail scene.
 */
using System.Collections;

/// <summary>
/// 図鑑ねこ詳細データクラス
/// </summary>
public class CatDetailData : LoadDataBase<CatDetailData> {

	public CollectionCatDetailData targetCatData;

	/// <summary>
	/// catId対応のねこの詳細ページへ遷移する
	/// </summary>
	public void moveCatDetail(int catId) {
		NowLoading.setVisible(true);
		var param = new Hashtable() {
			{"uniqueID", SceneBase.UUID},
			{"catID", catId},
		};

		SceneBase.dbAccessor.loadStart("getCatDetailData", "Collection", param, result=>{

			NowLoading.setVisible(false);

			// Parsing comes before the scene change, so targetCatData is already set when the new
			// scene starts.
			parseCatDetailData(result);
			SceneBase.moveScene("collectionCatDetail");
		});
	}

	private void parseCatDetailData(DBResult srcResult) {
		var data = srcResult["result"];
		this.targetCatData = new CollectionCatDetailData(data);
	}
}
