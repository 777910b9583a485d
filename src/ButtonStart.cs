/*
 * Shows the loading indicator and asks the server, using the device UUID, whether a player name
 * has been entered. If not, it opens the StartMain popup, clears _execFlg and turns off resource
 * reset on the title screen. Otherwise it loads shop data and, once that finishes, home data.
 */
using UnityEngine;
using System.Collections;

public class ButtonStart : ButtonBase {
	public StartMain prefab;
	public GameObject dialogPrefab;
	protected override void exec()
	{
		UtilSound.playVolumeSE(SEConst.SE_HEAL);
		_execFlg=true;
		var post = new Hashtable() {
			{"uniqueID", SceneBase.UUID}
		};
		NowLoading.setVisible(true);
		SceneBase.dbAccessor.loadStart("isPlayerNameInputed","Index",post,(res)=>{
			NowLoading.setVisible(false);
			var result=res.getValue("result",false);
			if(!result){
				//プロフィール入力画面へ
				StartMain.popup(prefab);
				_execFlg=false;
				TitleMain.resourceResetEnable = false;
			}else{
				LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Shop,()=>{
					LoadDataBase<HomeData>.Instance.homeInit();
				});
			}
		});
	}
}
