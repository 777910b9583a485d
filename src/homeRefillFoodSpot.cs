using System.Linq;
using UnityEngine;

/// <summary>
/// ホームのご飯spot. タップで、置いてあるご飯を選んだ状態の補充ダイアログを開く
/// </summary>
public class homeRefillFoodSpot : homeFoodSpot
{
    public GameObject refillDialogPrefab;

    protected override void RequestPut(int placeId)
    {
        var food = LoadDataBase<HomeData>.Instance.foodData.First(i => i.placeId == placeId);
        var dialog = RefillFoodDialog.PopupRefillDialog(refillDialogPrefab, placeId, food.itemId);
        dialog.transform.SetParent(SceneBase.NGUIPanel.transform, false);
    }
}
