/*
 * Button that plays the long sound, marks itself as run and starts the home data initialisation.
 */
using UnityEngine;

public class ButtonCameraGachaHome : ButtonBase
{
	protected override void exec()
	{
		this._execFlg = true;
		
		UtilSound.playVolumeSE( SEConst.SE_BUTTON_LONG );
		
		LoadDataBase<HomeData>.Instance.homeInit();
	}
}
