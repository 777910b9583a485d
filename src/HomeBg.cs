/*
 * Loads the home background sprite selected by HomeData's BgSpriteId into this SpriteRenderer, and
 * the task is deleted once the sprite arrives.
 */
using UnityEngine;

public class HomeBg : MonoBehaviour {
	SpriteRenderer sRenderer;
	
	void Awake() {
		sRenderer = GetComponent<SpriteRenderer>();
		TaskAsset task = new TaskAsset();
		task.add(new VoidCallback(delegate {
			Util.getHomeBgSprite(LoadDataBase<HomeData>.Instance.backGroundData.BgSpriteId, (sprite) => {
				sRenderer.sprite = sprite;
				task.delete();
            });
        }));
        task.exec();
	}
}
