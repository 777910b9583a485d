/*
 * Loads the collection screen. collectionInit shows the loading overlay and calls collectionInit
 * on the Collection API. The reply hides the overlay, refreshes the shared user data and the cat
 * list, then moves to the collection scene.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 図鑑データ
/// </summary>
public class CollectionData : LoadDataBase<CollectionData> {

    public List<CollectionCatData> catData { get; private set; }

    /// <summary>
    /// コレクション画面へ遷移する
    /// </summary>
    public void collectionInit() {
        NowLoading.setVisible(true);
        var param = new Hashtable() {
            {"uniqueID", SceneBase.UUID}
        };

        SceneBase.dbAccessor.loadStart("collectionInit", "Collection", param, result=>{

            NowLoading.setVisible(false);

            parseCollectionCatData(result);

            SceneBase.moveScene("collection");
        });
    }

    private void parseCollectionCatData(DBResult srcResult) {
        // If result is missing or is not a dictionary, data is null and the next step throws, so
        // the scene change never happens.
        var data = srcResult.getNestResult("result");

        // ユーザーデータを更新
        LoadDataBase<UserData>.Instance.userData = data.getNestResult("userData");

        var datas = (List<object>)data["collectionCatData"];
        // Replaces the whole list on each load; the setter is private, so only this parse assigns
        // it.
        this.catData = datas.Select(i => new CollectionCatData(i)).ToList();
    }
}
