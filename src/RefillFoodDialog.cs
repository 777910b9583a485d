/*
 * Shows a dialog for refilling one food spot. The food item cycles through IDs 1 to 3.
 * PopupRefillDialog creates the dialog, stores the spot and the initial item, and renders it.
 * NextViewItem re-renders the dialog for the neighbouring ID. RequestRefill either places the
 * shown item on the stored spot or, when a non-1 item is out of stock, offers to open the shop's
 * exchange tab.
 */
using System;
using System.Linq;
using UnityEngine;

public class RefillFoodDialog : MonoBehaviour
{
    public GameObject popupDialog;
    /// <summary>home画面に表示されているご飯spotのinstanceID</summary>
    private int targetPlaceId;
    /// <summary>最初に選択状態にされているアイテムのID</summary>
    private int firstSelectItemId;
    /// <summary>現在表示状態のItemId</summary>
    public int ViewItemId { get; private set; }
    /// <summary>アイコンのSprite Componentキャッシュ</summary>
    private UI2DSprite iconSprite;

    protected virtual void Awake()
    {
        this.iconSprite = this.transform.FindDeepChild("icon").GetComponent<UI2DSprite>();
    }


    /// <summary>
    /// アイテムIDに切り替える
    /// </summary>
    /// <param name="itemId"></param>
    void SwitchViewItem(int itemId)
    {
        this.ViewItemId = itemId;
        ///メッセージラベル
        var message = Util.getItemName((int)RandomReward.RewardType.Food, itemId) + "を補充するにゃ？";
        this.transform.FindChild("messageLabel").GetComponent<UILabel>().text = message;

        // The level gauge is shown only while the displayed ID equals the unclamped
        // firstSelectItemId. If that ID was outside 1 to 3, the gauge never appears.
        var isInitialSlectItem = itemId == this.firstSelectItemId;
        ///現在レベルを確認できるゲージの表示切替
        this.transform.FindChild("gaugeBG").gameObject.SetActive(isInitialSlectItem);
        if (isInitialSlectItem)
        {
            ///初期アイテムのゲージの場合、表示データを更新する
            var targetFoodData = LoadDataBase<HomeData>.Instance.foodData.Where(i => i.placeId == this.targetPlaceId).First();
            this.transform.FindDeepChild("gaugeRate").localScale = new Vector3(targetFoodData.foodRate, 1f, 1f);
        }


        // アイコン画像
        Util.getRewardSprite((loadSprite) =>
        {
            this.iconSprite.nextSprite = loadSprite;
        }, (int)RandomReward.RewardType.Food, itemId, "s");
        // 手持ち数
        this.transform.FindDeepChild("countBG").gameObject.SetActive(itemId != 1);
        this.transform.FindDeepChild("countLabel").GetComponent<UILabel>().text = "×" + LoadDataBase<UserData>.Instance.status.GetHasCount((int)RandomReward.RewardType.Food, itemId);
    }

    public void NextViewItem(int addVal)
    {
        // Wraps within 1 to 3. For example, ID 1 with addVal -1 gives (1+3-1-1)%3+1 = 3, and ID 3
        // with addVal 1 gives (3+3+1-1)%3+1 = 1.
        var next = ((this.ViewItemId + 3 + addVal - 1) % 3) + 1;
        SwitchViewItem(next);
    }

    public void RequestRefill()
    {
        var hasCount = LoadDataBase<UserData>.Instance.status.GetHasCount((int)RandomReward.RewardType.Food, this.ViewItemId);
        if (this.ViewItemId != 1 && hasCount <= 0) {
            ///おやつ以外で、持っていないなら買いに行くかを選択させる
            var dialog = LiliyaImaginedDialog.Popup(popupDialog, (int)RandomReward.RewardType.Food, this.ViewItemId, "ごはんがないにゃ", "おみせに買いに行くにゃ？", DialogPopup.Type.IIE_HAI);
            dialog.OnAgreeEvent += () => LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Exchange, null, "tab1");
        }
        else
        {
            // Reached for item 1 whatever its count, and for other items only when at least one is
            // held.
            LoadDataBase<HomeData>.Instance.PutFood(this.ViewItemId, this.targetPlaceId);
        }
    }

    public static RefillFoodDialog PopupRefillDialog(GameObject dialogPrefab, int placeId, int firstSelectItemId)
    {
        var go = Instantiate(dialogPrefab) as GameObject;
        var instance = go.GetComponent<RefillFoodDialog>();
        instance.targetPlaceId = placeId;
        instance.firstSelectItemId = firstSelectItemId;
        ///初期表示は ID 1 ～ 3 に制限する
        instance.ViewItemId = Mathf.Clamp(firstSelectItemId, 1, 3);
        // ViewItemId is set before rendering. SwitchViewItem sets it again to the same value.
        instance.SwitchViewItem(instance.ViewItemId);
        return instance;
    }
}
