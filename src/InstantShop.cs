/*
 * Sells one item over the current scene. It takes the first unbought item of the given type from
 * ShopData, shows a confirm dialog, and on yes calls ShopData.buyItem. Each path ends in okFunc or
 * cancelFunc: no item found, declined, bought, or failed once the error dialog is closed.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// 今のシーンの上で開くお店. 指定の種類の商品を確認ダイアログで出し, その場で買う
/// </summary>
public class InstantShop : MonoBehaviour
{
	/// <summary>
	/// itemTypeの(未購入の)商品を確認ダイアログで出す. 買えたらokFunc, やめたら・買えなかったらcancelFunc
	/// </summary>
	public void OpenShopWindow(GameObject itemWindowPrefab, VoidCallback cancelFunc, VoidCallback okFunc, int itemType)
	{
		// Takes the first match in list order; items already bought are skipped.
		ShopDB.DATA_SHOP item = LoadDataBase<ShopData>.Instance.shopItemList.FirstOrDefault(i => i.item_type == itemType && !i.is_bought);
		if (item == null) {
			cancelFunc();
			return;
		}

		ItemConfirmDialog dialog = ExchangeConfirmDialog.PopupExchangeConfirmDialog(itemWindowPrefab, item);
		// worldPositionStays false keeps the dialog's local layout under this object.
		dialog.transform.SetParent(transform, false);
		dialog.OnNoClickEvent += () => {
			Destroy(dialog.gameObject);
			cancelFunc();
		};
		dialog.OnYesClickEvent += () => {
			// The confirm dialog is gone before the request, so a failure needs a new dialog.
			Destroy(dialog.gameObject);
			LoadDataBase<ShopData>.Instance.buyItem(item, (success, message) => {
				if (success) {
					okFunc();
					return;
				}
				//買えなかった: サーバーのメッセージを出して閉じる
				ItemConfirmDialog error = ItemConfirmDialog.Popup(itemWindowPrefab, item.item_type, item.item_id, "購入できなかったにゃ", message);
				error.transform.SetParent(transform, false);
				VoidCallback close = () => {
					Destroy(error.gameObject);
					cancelFunc();
				};
				// Either button closes the error dialog the same way.
				error.OnYesClickEvent += () => close();
				error.OnNoClickEvent += () => close();
			});
		};
	}
}
