/*
 * SR ticket camera button. It checks two conditions in order: first that the cat box is not full,
 * then that an SR ticket is held, with a dialog for each failure. A full box offers the exchange
 * tab of the shop. With no tickets, an OK dialog clears the run flag. Otherwise a confirm dialog
 * sends the ticket shot request, and the reply goes to CameraGachaController.toBirth.
 */
using UnityEngine;
using System.Collections;

//激レアカメラ
public class ButtonCameraGachaSR : ButtonBase
{
	public GameObject	dialogPrefab;
	
	protected override void exec()
	{
		this._execFlg = true;
		
		UtilSound.playVolumeSE( SEConst.SE_BUTTON_LONG );
	    
        // The box counts as full when the maximum is at or below the held count, so 50 of 50 is
        // full. This check wins over the ticket check.
        if (LoadDataBase<CameraGachaData>.Instance.userCatNumMax <= LoadDataBase<CameraGachaData>.Instance.haveUserCatNum)
        {
            DialogPopup.popup(dialogPrefab,"にゃんこがいっぱいにゃ！\n所持数を増やすにゃ？","確認",()=>{
                    LoadDataBase<ShopData>.Instance.shopInit(ShopMain.Mode.Exchange,null,"tab1");
                },()=>{
                this._execFlg = false;
            },DialogPopup.Type.IIE_HAI);
        }
		else if(LoadDataBase<CameraGachaData>.Instance.haveSRTicketNum <= 0){
			DialogPopup.popup(dialogPrefab,"SRチケットをもってないにゃ！","確認",()=>{
				this._execFlg = false;
			},null,DialogPopup.Type.OK);
		}
		else{
			string message = "SRチケットを" + LoadDataBase<CameraGachaData>.Instance.oneNeedSRTicketNum.ToString() + "枚使用して撮影するかにゃ？\n※おさかなは使用しません";
			DialogPopup.popup(dialogPrefab,message,"にゃんこカメラ",()=>{
				NowLoading.setVisible(true);
				NowLoading.fadeIn();
				
				System.Collections.Hashtable sendData = new System.Collections.Hashtable()
				{
					{"uniqueID", SceneBase.UUID},
				};
				SceneBase.dbAccessor.loadStart("doSRTicketGasya", "CameraGacha", sendData, this.gotoResult);
			},()=>{
				this._execFlg = false;
			},DialogPopup.Type.IIE_HAI);
		}
	}
	
	/// <summary>
	/// SRガチャ
	/// </summary>
	public void gotoResult(DBResult res)
	{
		SingletonSceneLocalObject<CameraGachaController>.Instance.toBirth(res);
	}
}
