/*
 * Supplies sprite frames for a cat picture. Setting CatId loads that cat's sprite list, and each
 * parameterless anime* method pushes one fixed index of the list to OnChangeSprite listeners
 * instead of drawing it itself. No method in this class calls them; Unity can invoke such methods
 * by name, as animation events do. The highest index used is 22, so the list needs at least 23
 * sprites.
 */
using System;
using UnityEngine;

public class CatHomeAnimation : MonoBehaviour
{
	/// <summary>
	/// ここのイベントにリスナー登録して、複雑なアニメーションをさせる。
	/// </summary>
	public event Action<Sprite> OnChangeSprite;

	/// <summary>
	/// 猫アニメーション用のスプライト配列
	/// </summary>
	private Sprite[] spriteAnime;

	/// <summary>
	/// The value -1 means no cat is loaded. Only a change of ID starts a load, so assigning the
	/// same ID again does nothing.
	/// </summary>
	private int catId = -1;
	public int CatId
	{
		get
		{
			return catId;
		}
		set
		{
			var prevCatId = catId;

			catId = value;

			if (catId != prevCatId)
			{
				// When the list arrives it is stored and frame 0 is pushed at once.
				Util.getBaseCatSprite(catId, (spriteList) => {
					this.spriteAnime = spriteList;

					this.setSprite(this.spriteAnime[0]);
				});
			}
		}
	}
	
	void animeHome(){
		// Until the sprite list has arrived these calls do nothing, so frames requested earlier
		// are dropped.
		if (spriteAnime != null){
			setSprite(spriteAnime [0]);
		}
	}

	void animeHomeEarDown(){
		if (spriteAnime != null){
			setSprite(spriteAnime [1]);
		}
	}

	void animeHomeEyeHalf(){
		if (spriteAnime != null){
			setSprite(spriteAnime [2]);
		}
	}
	
	void animeHomeEyeClose(){
		if (spriteAnime != null){
			setSprite(spriteAnime [3]);
		}
	}
	
	void animeHomeSleep(){
		if (spriteAnime != null){
			setSprite(spriteAnime [16]);
		}
	}
	
	void animeAttack(){
		if (spriteAnime != null){
			setSprite(spriteAnime [5]);
		}
	}
	
	void animeNade(){
		if (spriteAnime != null){
			setSprite(spriteAnime [4]);
		}
	} 
	
	void animeGoro2_1(){
		if (spriteAnime != null){
			setSprite(spriteAnime [8]);
		}
	}

	void animeGoro2_2(){
		if (spriteAnime != null){
			setSprite(spriteAnime [9]);
		}
	}

	void animeGoro2_3(){
		if (spriteAnime != null){
			setSprite(spriteAnime [10]);
		}
	}

	void animeGoro2_4(){
		if (spriteAnime != null){
			setSprite(spriteAnime [11]);
		}
	}

	void animeGoro3_1(){
		if (spriteAnime != null){
			setSprite(spriteAnime [12]);
		}
	}
	
	void animeGoro3_2(){
		if (spriteAnime != null){
			setSprite(spriteAnime [13]);
		}
	}
	
	void animeGoro3_3(){
		if (spriteAnime != null){
			setSprite(spriteAnime [14]);
		}
	}

	void animeGoro3_4(){
		if (spriteAnime != null){
			setSprite(spriteAnime [15]);
		}
	}
	
	void animeWant(){
		if (spriteAnime != null){
			setSprite(spriteAnime [7]);
		}
	}

	void animeEat(){
		if (spriteAnime != null){
			setSprite(spriteAnime [6]);
		}
	}

	void animeKiraKira_1(){
		if (spriteAnime != null){
			setSprite(spriteAnime [17]);
		}
	}
	
	void animeKiraKira_2(){
		if (spriteAnime != null){
			setSprite(spriteAnime [18]);
		}
	}	

	void animeSuriSuri_1(){
		if (spriteAnime != null){
			setSprite(spriteAnime [19]);
		}
	}
	
	void animeSuriSuri_2(){
		if (spriteAnime != null){
			setSprite(spriteAnime [20]);
		}
	}	

	void animePesiPesi_1(){
		if (spriteAnime != null){
			setSprite(spriteAnime [21]);
		}
	}
	
	void animePesiPesi_2(){
		if (spriteAnime != null){
			setSprite(spriteAnime [22]);
		}
	}

	/// <summary>
	/// With no listener the frame is discarded.
	/// </summary>
	void setSprite(Sprite sprite){
		if (OnChangeSprite != null) {
			OnChangeSprite.Invoke (sprite);
		}
	}
}
