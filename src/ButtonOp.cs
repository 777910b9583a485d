/*
 * Plays a sound, stops the BGM, loads the mediaPlayer scene and sets opPlayFlg.
 */
using UnityEngine;

public class ButtonOp : ButtonBase {
	protected override void exec()
	{
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_LONG);
		UtilSound.stopBGM();
		_execFlg=true;
		Application.LoadLevel("mediaPlayer");
		MediaPlayerMain.opPlayFlg=true;
	}
}
