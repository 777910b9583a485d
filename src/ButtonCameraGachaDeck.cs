/*
 * Button that marks itself as run and plays the short button sound.
 */
using UnityEngine;


public class ButtonCameraGachaDeck : ButtonBase
{
	protected override void exec()
	{
		this._execFlg = true;
		
		UtilSound.playVolumeSE( SEConst.SE_BUTTON_SHORT );
	}
}
