/*
 * Always shows the Android background and hides the iOS one, whatever the platform.
 */
using UnityEngine;

public class TitleBg : MonoBehaviour {
	public GameObject androidBg;
	public GameObject iOSBg;
	void Awake(){
		androidBg.SetActive(true);
		iOSBg.SetActive(false);
	}
}
