/*
 * Asks the server for the user's accessories, then fills the ScrollListView. The three food
 * entries come first, then the accessories in the order set by AccessorySortMenu.m_SortType. The
 * sort button opens the sort menu and passes it Show, which rebuilds the whole list in the new
 * order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// アクセ背景: 置くもの(ごはんと所持アクセサリ)の一覧. アクセサリはソート項目で選んだ順に並べる
/// </summary>
public class AccessoryScrollList : MonoBehaviour {
    public GameObject scrollItemPrefab;
    public GameObject sortMenuPrefab;

    private List<AccessorySortData> accessories = new List<AccessorySortData>();

    public void Start () {
        // Needs a child named "sortButton" with an AccessorySortButton, or this line throws.
        EventDelegate.Add(transform.FindChild("sortButton").GetComponent<AccessorySortButton>().onClick, OpenSortMenu);

        Hashtable paramList = new Hashtable() {
            { "uniqueID", SceneBase.UUID }
        };
        // Each userAccessoryData row becomes an AccessorySortData. Show runs only in this
        // callback, so the list stays empty until the answer arrives.
        SceneBase.dbAccessor.loadStart("init", "Accessory", paramList, (DBResult result) =>
        {
            foreach (object entry in (List<object>)result.getNestResult("result")["userAccessoryData"]) {
                DBResult acc = new DBResult((IDictionary<string, object>)entry);
                accessories.Add(new AccessorySortData(acc.getValue<int>("user_accessory_id"), acc.getValue<int>("accessory_id"), acc.getValue<int>("rarity"), null));
            }
            Show();
        }, true, false);
    }

    // リストを生成、表示. ごはんはID 1～3
    void Show () {
        ScrollListView scrollList = GetComponent<ScrollListView>();
        // Old items are destroyed first, so re-sorting through the menu does not duplicate
        // entries.
        scrollList.DestroyScrollItems();
        for (int id = 1; id <= 3; id++) {
            scrollList.AddScrollItem(AccessoryScrollItem.CreateAccessoryScrollItem(scrollItemPrefab, HomeData.Mode.SetFood, id, "accessoryScrollItemFood" + Util.fillZero(id, 3)));
        }
        // Accessory entries are named by their place in the sorted order, not by accessory ID.
        int i = 1;
        foreach (AccessorySortData data in Sort(accessories, AccessorySortMenu.m_SortType)) {
            // The entry is kept on its sort data; each rebuild replaces it.
            data.game_object = AccessoryScrollItem.CreateAccessoryScrollItem(scrollItemPrefab, HomeData.Mode.SetAccessory, data.accessory_id, "accessoryScrollItemAccessory" + Util.fillZero(i++, 3));
            scrollList.AddScrollItem(data.game_object);
        }
        scrollList.Reload();
    }

    /// <summary>
    /// The default, used for any other key, puts the highest user_accessory_id first. Both rarity
    /// orders break ties with the higher user_accessory_id first, so rarities (3,id 5),(3,id
    /// 9),(1,id 7) sorted RARITY_DESC give 9, 5, 7.
    /// </summary>
    static IEnumerable<AccessorySortData> Sort (List<AccessorySortData> list, AccessorySortButton.SORT_KEY key) {
        switch (key) {
        case AccessorySortButton.SORT_KEY.CREATE_ASC:
            return list.OrderBy(i => i.user_accessory_id);
        case AccessorySortButton.SORT_KEY.RARITY_DESC:
            return list.OrderByDescending(i => i.rarity).ThenByDescending(i => i.user_accessory_id);
        case AccessorySortButton.SORT_KEY.RARITY_ASC:
            return list.OrderBy(i => i.rarity).ThenByDescending(i => i.user_accessory_id);
        case AccessorySortButton.SORT_KEY.ID_ASC:
            return list.OrderBy(i => i.accessory_id);
        default:
            return list.OrderByDescending(i => i.user_accessory_id);
        }
    }

    // ソートボタン: ソート項目を開き、選ばれた順に並べ直す
    public void OpenSortMenu () {
        // Show is passed as the menu's callback so the chosen order rebuilds the list.
        AccessorySortMenu.Instantiate(sortMenuPrefab, transform, Show);
    }
}
