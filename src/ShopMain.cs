/*
 * Shop scene. Start wires the three tab buttons, the back button and the tab change event. It then
 * sets the tab mode from ShopData, shows bell counts, and may start a tutorial step. A tab change
 * rebuilds the scroll list from ShopData items filtered by item and payment type. Selecting an
 * item runs store billing for payment type 1, or shows a confirm dialog otherwise, and both paths
 * then call ShopData.buyItem. A successful purchase refreshes bells and the view and shows a
 * completion dialog.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// ショップ. ShopDataの商品をタブごとに並べ, 選んだ商品を確認→購入→完了ダイアログで買う
/// </summary>
public class ShopMain : SceneBase
{
	public enum Mode
	{
		Shop,		//ショップ
		Exchange,	//ベル・金ベルでの交換
		WEAPON,		//課金タブ(tab0)で開く
	}

	//商品の支払い種別: 現金(課金)
	const int PAYMENT_TYPE_BILLING = 1;

	//チュートリアルが探す商品名("ShopScrollAccessory001"など). item_type順
	static readonly string[] ITEM_TYPE_NAME = { "", "Bell", "GoldBell", "Can", "Item", "Room", "Accessory", "Dress", "HouseCat", "Cat", "Fish" };

	// Editorでの設定項目
	public ShopItemWindow itemWindow;		//タブ(tab0～2)と, その切り替えボタン(buttonTab0～2)
	public ScrollListView scrollList;
	public GameObject shopItemPrefab;
	public GameObject shopConfirmDialog;
	public GameObject completeDialog;
	public GameObject tutorialPrefab;
	public SimpleButton buttonBack;
	public UILabel bellLabel;
	public UILabel goldBellLabel;

	void Start()
	{
		itemWindow.OnUpdateTabItemEvent += showItems;
		for (int i = 0; i < 3; i++) {
			// A new local for each pass gives each listener its own tab name instead of the shared
			// loop counter.
			string tab = "tab" + i;
			itemWindow.transform.FindChild("buttonTab" + i).GetComponent<SimpleButton>().onClickEvent.AddListener(() => itemWindow.ActivateTab(tab));
		}
		buttonBack.onClickEvent.AddListener(() => LoadDataBase<HomeData>.Instance.homeInit());

		itemWindow.SetShopMode(LoadDataBase<ShopData>.Instance.mode);
		updateBell();

		// The accessory tutorial takes priority. The dress tutorial runs only once DRESSUP_START
		// is no longer enabled.
		if (Tutorial.getEnable(TutorialState.SELECT_BUY_ACCESSORY)) {
			Tutorial.Instantiate(tutorialPrefab, TutorialState.SELECT_BUY_ACCESSORY, null);
		} else if (!Tutorial.getEnable(TutorialState.DRESSUP_START) && Tutorial.getEnable(TutorialState.SELECT_BUY_DRESS)) {
			Tutorial.Instantiate(tutorialPrefab, TutorialState.SELECT_BUY_DRESS, null);
		}
	}

	void updateBell()
	{
		PlayerStatus status = LoadDataBase<UserData>.Instance.status;
		bellLabel.text = status.bell.ToString();
		goldBellLabel.text = status.goldBell.ToString();
	}

	//タブの商品種別・支払い種別の商品を並べる
	void showItems(int[] itemTypes, int[] paymentTypes)
	{
		scrollList.DestroyScrollItems();
		var typeCount = new Dictionary<int, int>();
		// An item is listed only if both its item type and its payment type belong to the tab.
		foreach (ShopDB.DATA_SHOP data in LoadDataBase<ShopData>.Instance.shopItemList.Where(i => itemTypes.Contains(i.item_type) && paymentTypes.Contains(i.payment_type))) {
			int n;
			typeCount.TryGetValue(data.item_type, out n);
			// n restarts at 1 for each item type and counts up in list order, so names stay stable
			// for the tutorial's lookup.
			typeCount[data.item_type] = ++n;

			ShopItem item = ShopItem.CreateShopScrollItem(shopItemPrefab, data);
			item.name = "ShopScroll" + ITEM_TYPE_NAME[data.item_type] + Util.fillZero(n, 3);
			item.onClickEvent.AddListener(() => selectItem(item.DataShopItem));
			scrollList.AddScrollItem(item.gameObject);
		}
		// Reload runs once, after every item has been added.
		scrollList.Reload();
	}

	void selectItem(ShopDB.DATA_SHOP data)
	{
		// Billing items go to the store first and reach buyItem only after payment succeeds. A
		// failed payment shows a fixed message.
		if (data.payment_type == PAYMENT_TYPE_BILLING) {
			NowLoading.setVisible(true);
			Billing.Purchase(data.payment_id.ToString(), (paid) => {
				NowLoading.setVisible(false);
				if (paid) {
					buy(data);
				} else {
					DialogPopup.popup(confirmPopupPrefab, "購入できなかったにゃ", "確認");
				}
			});
			return;
		}

		ItemConfirmDialog dialog = ExchangeConfirmDialog.PopupExchangeConfirmDialog(shopConfirmDialog, data);
		dialog.transform.SetParent(NGUIPanel.transform, false);
		dialog.OnYesClickEvent += () => {
			Destroy(dialog.gameObject);
			buy(data);
		};
		dialog.OnNoClickEvent += () => Destroy(dialog.gameObject);
	}

	void buy(ShopDB.DATA_SHOP data)
	{
		LoadDataBase<ShopData>.Instance.buyItem(data, (success, message) => {
			// A failed purchase shows the server message and leaves the view as it is.
			if (!success) {
				DialogPopup.popup(confirmPopupPrefab, message, "確認");
				return;
			}
			updateBell();
			// Redraws the view because ShopData has just replaced its list.
			itemWindow.UpdateView();

			CompleteDialog dialog = CompleteDialog.PopupCompleteDialog(completeDialog, data);
			dialog.transform.SetParent(NGUIPanel.transform, false);
			dialog.OnYesClickEvent += () => Destroy(dialog.gameObject);
		});
	}
}
