/*
 * Trial shot button: compares the user's goldBell count with the fish cost of one shot, then
 * either offers the shop or asks for confirmation and sends the shot request. The run flag set in
 * exec stays true while a dialog, the shop or the request is pending. Every cancel path clears it,
 * and so does closing the shop. The server reply goes through gotoResult to the scene's
 * CameraGachaController.toBirth.
 */
using UnityEngine;
using System.Collections;

//お試し撮影
public class ButtonCameraGachaOne : ButtonBase
{
	public GameObject popupWindow;
	public GameObject maskObj;
	
	public int GoldBell
	{
		get{
			return LoadDataBase<UserData>.Instance.status.goldBell;
		}
	}
	
	protected override void exec()
	{
		this._execFlg = true;
		
		UtilSound.playVolumeSE( SEConst.SE_BUTTON_LONG );
		
		int oneNeedNum = LoadDataBase<CameraGachaData>.Instance.oneNeedFishNum;
		
		// Strictly below the cost goes to the shop offer: a cost of 5 with 4 held asks about the
		// shop, while 5 held proceeds.
		if(GoldBell < oneNeedNum){
			DialogPopup.popup(popupWindow,"おさかなが足りないにゃ！おみせで買うにゃ？",null,()=>{
				toShop();
			},()=>{
				this._execFlg = false;
			},DialogPopup.Type.IIE_HAI);
		}
		else{
			string message = "おさかな" + LoadDataBase<CameraGachaData>.Instance.oneNeedFishNum.ToString() + "個を使用してにゃんこするかにゃ？";
			DialogPopup.popup(popupWindow,message,"にゃんこカメラ",()=>{
				NowLoading.setVisible(true);
				NowLoading.fadeIn();
				
				System.Collections.Hashtable sendData = new System.Collections.Hashtable()
				{
					{"uniqueID", SceneBase.UUID},
					{"cameraMultiMode",0},
				};
				
				SceneBase.dbAccessor.loadStart("doRareGasya", "CameraGacha", sendData, this.gotoResult);
			},()=>{
				this._execFlg = false;
			},DialogPopup.Type.IIE_HAI);
		}
	}
	
	public void gotoResult(DBResult res)
	{
		SingletonSceneLocalObject<CameraGachaController>.Instance.toBirth(res);
	}
	
	public void toShop()
	{
		// The mask stays on until CameraGachaMain.closeShop runs the stored callback, which is
		// closeShop below.
		this.maskObj.SetActive(true);
		SingletonSceneLocalObject<CameraGachaController>.Instance.toShop(this.closeShop);
	}

	public void closeShop()
	{
		this.maskObj.SetActive(false);
		this._execFlg = false;
	}
}
