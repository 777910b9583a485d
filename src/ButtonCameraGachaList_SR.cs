/*
 * Opens the same list with color 0 and rank 4, but passes true so it is built with the SR-only
 * flag set.
 */
using UnityEngine;

public class ButtonCameraGachaList_SR : ButtonBase 
{
	public GameObject	listPrefab;
	
	protected override void exec()
	{
		UtilSound.playVolumeSE( SEConst.SE_BUTTON_SHORT );
		cameraGachaListController.Instantinate(this.listPrefab,0,4,true);
	}
}
