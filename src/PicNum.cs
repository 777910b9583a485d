/*
 * Shows an integer's last three decimal digits as sprites, hiding leading zeros and shifting the
 * remaining sprites left to keep the digits packed.
 */
using UnityEngine;

public class PicNum : MonoBehaviour {

	public UI2DSprite number1;
	public UI2DSprite number2;
	public UI2DSprite number3;

	public Sprite[] numSprite = new Sprite[10];

	public void setNum(int num){
		// Integer division already floors, so 305 gives k 3, s 0, t 5; negative input gives
		// negative digits, which the checks below reset to 0.
		int k = Mathf.FloorToInt(num % 1000 / 100);
		int s = Mathf.FloorToInt(num % 100 /10);
		int t = num % 10;

		if(k==0 || k<0 || 9<k){
			k=0;
		}
		
		if(s==0 || s<0 || 9<s){
			s=0;
		}
		
		if(t==0 || t<0 || 9<t){
			t=0;
		}

		number1.gameObject.SetActive(true);
		number2.gameObject.SetActive(true);
		number3.gameObject.SetActive(true);
		
		number1.transform.localPosition = new Vector3(0, 0);
		number2.transform.localPosition = new Vector3(22, 0);
		number3.transform.localPosition = new Vector3(49, 0);
		
		if(k!=0){
			number1.sprite2D = numSprite[k];
		}else{
		number1.gameObject.SetActive(false);
		}
		
		if(s!=0 || k!=0){
			number2.sprite2D = numSprite[s];
		}else{
			number2.gameObject.SetActive(false);
		}
		
		// For 7 only number3 shows, at 22; for 47 the two digits sit at 11 and 39.
		if(k==0 && s==0){
			number3.transform.localPosition = new Vector3(22, 0);
		}else if(k==0){
			number2.transform.localPosition = new Vector3(11, 0);
			number3.transform.localPosition = new Vector3(39, 0);
		}

		number3.sprite2D = numSprite[t];
	}
}
