/*
 * Fills the attached ScrollListView with one collection item per cat in CollectionData. The view
 * is reloaded once, after all items are added.
 */
using UnityEngine;
using System;

public class CollectionScrollList : MonoBehaviour
{

    /// <summary>
    /// スクロールアイテムのプレハブ
    /// </summary>
    public GameObject scrollItemPrefab;

    //初期化
    public void Start()
    {
        var scrollView = GetComponent<ScrollListView>();
        var catDatas = LoadDataBase<CollectionData>.Instance.catData;
        Debug.Log("user record cat count : " + catDatas.Count);
        foreach (var catData in catDatas)
        {
            var item = CollectionScrollCatItem.CreateScrollCatItem(scrollItemPrefab, catData);
            scrollView.AddScrollItem(item);
        }

        // This single reload lays out every item added in the loop.
        scrollView.Reload();
    }
}
