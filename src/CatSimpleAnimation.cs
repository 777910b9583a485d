using System;
using UnityEngine;

// 猫アイコンの簡単なアニメーション. 猫のスプライトを読み, 普段の顔とまばたきを交互に出す
public class CatSimpleAnimation : MonoBehaviour {
	private const float WAIT_TIME = 3.0f;
	private const float BLINK_TIME = 0.2f;

	// スプライトが変わった時
	public event Action<Sprite> OnChangeSprite;

	private Sprite[] spriteAnime;
	private float timer;

	private int catId = -1;
	public int CatId {
		get { return catId; }
		set {
			if (catId != value) {
				catId = value;
				// A null array pauses Update until the new sprites arrive.
				spriteAnime = null;
				Util.getBaseCatSprite(catId, (spriteList) => {
					// A load that finishes after CatId has changed again is dropped.
					if (catId == value) {
						spriteAnime = spriteList;
						timer = 0f;
					}
				});
			}
		}
	}

	void Update() {
		if (spriteAnime == null) {
			return;
		}
		float prev = timer;
		// The cycle is 3.2 s. For example, 3.1 + 0.15 wraps to 0.05; timer < prev then shows frame
		// 0 again. prev == 0 shows frame 0 right after a load.
		timer = (timer + Time.deltaTime) % (WAIT_TIME + BLINK_TIME);
		if (prev == 0f || timer < prev) {
			setSprite(spriteAnime[0]);
		} else if (prev < WAIT_TIME && timer >= WAIT_TIME) {
			// Frame 3 is shown from 3.0 s to 3.2 s, so the list needs at least four sprites.
			setSprite(spriteAnime[3]);
		}
	}

	private void setSprite(Sprite sprite) {
		if (OnChangeSprite != null) {
			OnChangeSprite(sprite);
		}
	}
}
