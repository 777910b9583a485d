/*
 * Builds one entry of the placing list from its prefab and returns it. The entry gets its name
 * label, a small icon, a held-count label and an enabled state. Clicking it stores the item ID and
 * mode in HomeData, then calls homeInit, so home reopens ready to place that item.
 */
using UnityEngine;

/// <summary>
/// 置くものの一覧の一つ. 選ぶと、それを置くモードでホームを開き直す(次にタップした置き場に置く)
/// </summary>
public class AccessoryScrollItem : SimpleButton
{
    public static GameObject CreateAccessoryScrollItem(GameObject prefab, HomeData.Mode mode, int itemId, string name)
    {
        GameObject itemObject = Instantiate(prefab) as GameObject;
        itemObject.name = name;
        AccessoryScrollItem scrollItem = itemObject.GetComponent<AccessoryScrollItem>();
        // Food entries are looked up as GiftType.ITEM and accessories as ACCESSORY; this one
        // integer drives the name, icon and count lookups below.
        bool food = mode == HomeData.Mode.SetFood;
        int itemType = (int)(food ? GiftData.GiftType.ITEM : GiftData.GiftType.ACCESSORY);

        itemObject.transform.FindChild("itemNameLabel").GetComponent<UILabel>().text = Util.getItemName(itemType, itemId);

        UI2DSprite sprite = itemObject.transform.FindChild("item").GetComponent<UI2DSprite>();
        if (food) {
            // The icon is set through the callback, so it appears whenever the loader hands the
            // sprite over.
            Util.getRewardSprite((loadSprite) => { sprite.nextSprite = loadSprite; }, itemType, itemId, "s");
        } else {
            Util.getAccessorySprite(itemId, (loadSprite) => { sprite.nextSprite = loadSprite; }, "s");
        }

        // 手持ち数(普通のかつおぶしはいくつでも使える)
        int count = LoadDataBase<UserData>.Instance.status.GetHasCount(itemType, itemId);
        itemObject.transform.FindChild("countLabel").GetComponent<UILabel>().text = "×" + count;
        // The count shows only for food other than ID 1, which is never limited. Every accessory
        // and food ID 1 stay enabled; other food is enabled only while count > 0, so food ID 2
        // with count 0 shows "×0" and is disabled.
        itemObject.transform.FindChild("countLabel").gameObject.SetActive(food && itemId != 1);
        scrollItem.EnableButton = !food || itemId == 1 || count > 0;

        scrollItem.onClickEvent.AddListener(() =>
        {
            // requestItemId and HomeMode must be set before homeInit, which reopens home in that
            // mode.
            LoadDataBase<HomeData>.Instance.requestItemId = itemId;
            LoadDataBase<HomeData>.Instance.HomeMode = mode;
            LoadDataBase<HomeData>.Instance.homeInit();
        });

        return itemObject;
    }
}
