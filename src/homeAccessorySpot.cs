/*
 * Turns a prefab into a clickable accessory spot. On click it sends a putAccessory request with
 * the device UUID, HomeData's requestItemId and the spot's place ID. When the result returns, home
 * mode goes back to Default and the home screen is rebuilt.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// アクセサリー置きspot Componetから呼ばれるClass.
/// Componetに関しては関係してないから、gameObject側の親に入れてね
/// </summary>
public class homeAccessorySpot : SimpleButton
{
    public static GameObject CreateHomeSpot(GameObject prefab, int placeId)
    {
        var go = Instantiate(prefab) as GameObject;
        var spot = go.GetComponent<homeAccessorySpot>();
        // The lambda captures placeId, so each spawned spot sends its own place ID.
        spot.onClickEvent.AddListener(() => spot.RequestPut(placeId));
        return go;
    }
    /// <summary>
    /// アクセサリーを置く
    /// </summary>
    /// <param name="placeId">置きたいspotのアレコレが格納されているcsvのid</param>
    private void RequestPut(int placeId)
    {
        var requestParam = new Hashtable
        {
            {"uniqueID", SceneBase.UUID},
            {"accessory_id", LoadDataBase<HomeData>.Instance.requestItemId},
            {"place_id", placeId},
        };
        Debug.LogWarning("click accessory spot. :" + placeId + ", accessoryID : " + LoadDataBase<HomeData>.Instance.requestItemId);
        SceneBase.dbAccessor.loadStart("putAccessory", "Accessory", requestParam, delegate(DBResult result)
        {
            // Mode is set before homeInit runs, so the rebuild already sees Default.
            LoadDataBase<HomeData>.Instance.HomeMode = HomeData.Mode.Default;
            LoadDataBase<HomeData>.Instance.homeInit();
        }, true, false);
    }
}
