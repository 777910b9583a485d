/*
 * Singleton holding the shop item list. shopInit records the mode and first tab, loads the list,
 * then moves to the shop scene or calls the given callback. buyItem sends one purchase; on success
 * it refreshes the list and UserData from the reply before reporting success and the server
 * message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ショップデータ(商品一覧)と購入
/// </summary>
public class ShopData : LoadDataBase<ShopData>
{
	// 商品一覧
	public List<ShopDB.DATA_SHOP> shopItemList = new List<ShopDB.DATA_SHOP>();

	public ShopMain.Mode mode;

	// 最初に開くタブ
	public string FirstSelectTabName { get; private set; }

	/// <summary>
	/// ショップを読み込み, ショップ画面へ遷移する.
	/// loadFinishedCallbackがあれば遷移せずにそれを呼ぶ(タイトルからの読み込みのみ)
	/// </summary>
	public void shopInit(ShopMain.Mode mode, VoidCallback loadFinishedCallback, string tab = "tab1")
	{
		NowLoading.setVisible(true);
		// Stored before the request so ShopMain can read them once its scene starts.
		this.mode = mode;
		FirstSelectTabName = tab;
		if (loadFinishedCallback == null) {
			loadFinishedCallback = () => SceneBase.moveScene("shop");
		}

		var param = new Hashtable() {
			{"uniqueID", SceneBase.UUID}
		};
		SceneBase.dbAccessor.loadStart("shopInit", "Shop", param, (DBResult res) => {
			parseShopData(res.getNestResult("result"));
			loadFinishedCallback();
		});
	}

	/// <summary>
	/// 商品を買う. 結果(成否, サーバーのメッセージ)を返す
	/// </summary>
	public void buyItem(ShopDB.DATA_SHOP item, Action<bool, string> resultCallBack)
	{
		NowLoading.setVisible(true);

		var param = new Hashtable() {
			{"uniqueID", SceneBase.UUID},
			{"payment_id", item.payment_id},
		};
		SceneBase.dbAccessor.loadStart("buyItem", "Shop", param, (DBResult res) => {
			NowLoading.setVisible(false);

			var result = res.getNestResult("result");
			var success = result.getValue("success", default(bool));
			// Turns literal backslash-n sequences from the server into real line breaks.
			var message = result.getValue("message", string.Empty).Replace("\\n", "\n");
			if (success) {
				// On failure the old list is kept, so is_bought flags stay unchanged.
				parseShopData(result);
			}
			resultCallBack(success, message);
		});
	}

	void parseShopData(DBResult result)
	{
		// ベル・金ベルなどの所持数を更新
		var userData = result.getNestResult("UserData");
		if (userData != null) {
			LoadDataBase<UserData>.Instance.userData = userData;
		}
		// The whole list is replaced, not merged. The cast throws on a non-list value, and a null
		// value makes Select throw.
		shopItemList = ((List<object>)result["DataShop"]).Select(i => new ShopDB.DATA_SHOP(i)).ToList();
	}
}
