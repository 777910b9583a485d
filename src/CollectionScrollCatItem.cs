/*
 * Builds one entry of the cat collection list from a CollectionCatData. Collected cats show name,
 * icon, last visit date and level, and can be clicked. Uncollected cats show placeholders and a
 * disabled background, and their button is disabled. MoveCatDetail opens the detail screen only
 * for collected cats.
 */
using UnityEngine;
using System;

public class CollectionScrollCatItem : MonoBehaviour
{
    /// <summary>
    /// 背景の見つけた状態時のスプライト
    /// </summary>
    public Sprite normalSprite;
    /// <summary>
    /// 背景の未発見時のスプライト
    /// </summary>
    public Sprite disableSprite;
    
    /// <summary>
    /// このアイテムのみが持っている猫データ
    /// </summary>
    private CollectionCatData catData;
    
    /// <summary>
    /// 猫図鑑のスクロールアイテムを表示物を生成する。
    /// </summary>
    /// <param name="prefab">プレハブ</param>
    /// <returns>生成したGameObject</returns>
    public static GameObject CreateScrollCatItem( GameObject prefab, CollectionCatData catData )
    {
        var result = Instantiate(prefab) as GameObject;
        var scrollItem = result.GetComponent<CollectionScrollCatItem>();
        // The item keeps its data so MoveCatDetail can later open the right cat.
        scrollItem.catData = catData;
        //labels
        var nameLabel = result.transform.FindChild("nameLabel").gameObject.GetComponent<UILabel>();
        var catIcon = result.transform.FindChild("catIcon").gameObject;
        var dateLabel = result.transform.FindChild("dateLabel").gameObject.GetComponent<UILabel>();
        var normalBG = result.transform.FindChild("backGround").gameObject.GetComponent<UI2DSprite>();
        var lvLabel = result.transform.FindChild("lvLabel").gameObject.GetComponent<UILabel>();

        if (catData.IsCollected)
        {
            nameLabel.text = catData.name;
            //load datas
            var sprite = catIcon.GetComponent<UI2DSprite>();
            // The icon arrives through a callback, so it may appear after the item has been
            // returned.
            Util.getRewardSprite((loadSprite)=>{
                sprite.nextSprite = loadSprite;
            }, (int)RewardTypeConst.REWARD_TYPE_CAT, catData.catId, "s");

            // DateTime.Parse throws on an unparseable lastCameTime; a parsed value shows as year,
            // month and day separated by slashes.
            dateLabel.text = DateTime.Parse(catData.lastCameTime).ToString("yyyy/MM/dd");

            lvLabel.text = "Lv " + catData.loveLv.ToString();
            normalBG.sprite2D = scrollItem.normalSprite;
        }
        else
        {
            nameLabel.text = "???";
            dateLabel.text = "???";
            lvLabel.text = string.Empty;
            normalBG.nextSprite = scrollItem.disableSprite;
        }

        var newIcon = result.transform.FindChild("newIcon").gameObject;
        // The new badge needs both flags, so an uncollected cat never shows it even when isNew is
        // set.
        var isNew = catData.IsCollected && catData.isNew;
        newIcon.SetActive( isNew );

        var button = result.GetComponent<SimpleButton>();
        button.EnableButton = (catData.IsCollected);
        return result;
    }

    /// <summary>
    /// 猫の詳細を確認する
    /// </summary>
    public void MoveCatDetail()
    {
        // For an uncollected cat this does nothing.
        if (catData.IsCollected)
        {
            LoadDataBase<CatDetailData>.Instance.moveCatDetail(catData.catId);
        }

    }
}
