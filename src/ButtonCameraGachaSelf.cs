/*
 * Button that marks itself as run, plays the long sound and starts the camera data initialisation.
 */
using UnityEngine;

public class ButtonCameraGachaSelf : ButtonBase
{		
	public GameObject				dialogPrefab;
	protected override void exec()
	{
		this._execFlg = true;
		UtilSound.playVolumeSE( SEConst.SE_BUTTON_LONG );
		
		LoadDataBase<CameraData>.Instance.cameraInit();
	}
}
