/*
 * Opens a purchase confirmation for a shop row by delegating to ItemConfirmDialog. For counted
 * item types it adds a count text.
 */
using System.Linq;
using UnityEngine;

public class ExchangeConfirmDialog : MonoBehaviour
{
	public static ItemConfirmDialog PopupExchangeConfirmDialog(GameObject dialogPrefab, ShopDB.DATA_SHOP shopData)
	{
		string countText = string.Empty;
		if (ExchangeConfirmDialog.ShowItemCount(shopData))
		{
			// Shows held plus bought amounts, e.g. holding 3 and buying 5 gives "×3+5"; otherwise
			// the text stays empty.
			countText = string.Concat(new object[]
			{
				"×",
				LoadDataBase<UserData>.Instance.status.GetHasCount(shopData.item_type, shopData.item_id),
				"+",
				shopData.item_num
			});
		}
		return ItemConfirmDialog.Popup(dialogPrefab, shopData.item_type, shopData.item_id, "購入するにゃ", shopData.item_name + "\n購入するにゃ？", countText);
	}

	/// <summary>
	/// Same rule as the completion dialog: bell, gold bell, can, or the item type with an id other
	/// than 1.
	/// </summary>
	private static bool ShowItemCount(ShopDB.DATA_SHOP shopData)
	{
		int[] countedTypes = new int[]
		{
			(int)RewardTypeConst.REWARD_TYPE_BELL,
			(int)RewardTypeConst.REWARD_TYPE_GOLDBELL,
			(int)RewardTypeConst.REWARD_TYPE_CAN
		};
		return countedTypes.Any((int i) => i == shopData.item_type) || (shopData.item_type == (int)RewardTypeConst.REWARD_TYPE_ITEM && shopData.item_id != 1);
	}
}
