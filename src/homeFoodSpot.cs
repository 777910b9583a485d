/*
 * Turns a prefab into a clickable food spot. On click it sends a PutFood request with the device
 * UUID, HomeData's requestItemId as itemID and the spot's placeID. When the result returns, home
 * mode is reset to Default and the home screen is rebuilt.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ご飯置きspot Componetから呼ばれるClass.
/// Componetに関しては関係してないから、gameObject側の親に入れてね
/// </summary>
public class homeFoodSpot : SimpleButton
{
    public static GameObject CreateHomeSpot(GameObject prefab, int placeId)
    {
        var go = Instantiate(prefab) as GameObject;
        var spot = go.GetComponent<homeFoodSpot>();
        // The lambda captures placeId, so each spot sends its own ID. The call dispatches
        // virtually, so subclasses can override RequestPut.
        spot.onClickEvent.AddListener(() => spot.RequestPut(placeId));
        return go;
    }
    /// <summary>
    /// ご飯を置く
    /// </summary>
    /// <param name="placeId">置きたいspotのアレコレが格納されているcsvのid</param>
    protected virtual void RequestPut(int placeId)
    {
        var requestParam = new Hashtable
        {
            {"uniqueID", SceneBase.UUID},
            {"itemID", LoadDataBase<HomeData>.Instance.requestItemId},
            {"placeID", placeId},
        };
        Debug.LogWarning("click accessory spot. :" + placeId + ", accessoryID : " + LoadDataBase<HomeData>.Instance.requestItemId);
        SceneBase.dbAccessor.loadStart("put", "PutFood", requestParam, delegate(DBResult result)
        {
            // Mode is switched before homeInit, so the rebuild sees Default.
            LoadDataBase<HomeData>.Instance.HomeMode = HomeData.Mode.Default;
            LoadDataBase<HomeData>.Instance.homeInit();
        }, true, false);
    }
}
