/*
 * Outside food-setting mode, tapping a home food spot opens a refill dialog preset to the food
 * already at that place.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// ホームのご飯spot. タップで、置いてあるご飯を選んだ状態の補充ダイアログを開く(一覧でご飯を選んだときはそれを置く)
/// </summary>
public class homeRefillFoodSpot : homeFoodSpot
{
    public GameObject refillDialogPrefab;

    protected override void RequestPut(int placeId)
    {
        if (LoadDataBase<HomeData>.Instance.HomeMode == HomeData.Mode.SetFood)
        {
            base.RequestPut(placeId);
            return;
        }
        // First throws when no food entry has this placeId.
        var food = LoadDataBase<HomeData>.Instance.foodData.First(i => i.placeId == placeId);
        var dialog = RefillFoodDialog.PopupRefillDialog(refillDialogPrefab, placeId, food.itemId);
        dialog.transform.SetParent(SceneBase.NGUIPanel.transform, false);
    }
}
