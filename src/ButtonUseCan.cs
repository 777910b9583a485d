/*
 * Uses a cat can to heal the cat next to this button. A click opens a yes/no dialog, "yes" sends a
 * server request, and the reply updates the cat and the can count. _execFlg is set on the click,
 * and canHeal and cancel clear it.
 */
using UnityEngine;
using System.Collections;

public class ButtonUseCan : ButtonBase {
	private HomeMain homeMain;
	private CatHome cat;

	override protected void Awake() {
		base.Awake();
		homeMain = GameObject.Find("homeMain").GetComponent<HomeMain>();
		// The cat is found on a sibling named "picParent" under the same parent, so this button
		// has to sit beside the cat's picture in the hierarchy.
		cat = transform.parent.FindChild("picParent").GetComponent<CatHome>();
	}

	override protected void exec() {
		print ("hit");
		this._execFlg = true;
		//クリック時SEを鳴らす
		UtilSound.playVolumeSE(SEConst.SE_OPEN_WINDOW);
		// The choice uses the locally cached can count: with at least one can the dialog offers
		// healing, otherwise it offers to open the shop.
		if (LoadDataBase<UserData>.Instance.status.can > 0) {
			DialogPopup.popup (homeMain.confirmPopupPrefab, "猫缶を使って\n" + cat.catName + "を回復するにゃ？", "確認", useCan, cancel, DialogPopup.Type.IIE_HAI);
		} else {
			DialogPopup.popup (homeMain.confirmPopupPrefab, "猫缶がないのにゃあ\n購入するにゃ？", "確認", gotoShop, cancel,DialogPopup.Type.IIE_HAI);
		}
	}

	public void useCan() {
		// The loading overlay stays up until canHeal receives the reply and hides it again.
		NowLoading.setVisible(true);
		Hashtable param = new Hashtable(){
			{"uniqueID",SceneBase.UUID},
		};
		SceneBase.dbAccessor.loadStart("canHeal", "Home", param, canHeal, false, false);
	}

	public void canHeal(DBResult res) {
		this._execFlg = false;
		NowLoading.setVisible(false);
		// The gain is read from result.healStatus.cat_hp and the new can count from can_num.
		DBResult healStatus = res.getNestResult("result").getNestResult("healStatus");
		int upVal = healStatus.getValue<int>("cat_hp");
		int canNum = healStatus.getValue<int>("can_num");
		UtilSound.playVolumeSE(SEConst.SE_HEAL);
		cat.loveUp(upVal);
		homeMain.setCanNum(canNum);
	}

	public void gotoShop() {
		LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Exchange, null, "tab1");
	}

	public void cancel() {
		this._execFlg = false;
	}
}
