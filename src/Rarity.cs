/*
 * Shows the sprite that matches a rarity value on a renderer. It starts hidden on Awake, and hide
 * clears the sprite.
 */
using UnityEngine;

public class Rarity : MonoBehaviour {
	public SpriteRenderer raritySpriteRender;
	public Sprite spriteN;
	public Sprite spriteR;
	public Sprite spriteSR;
	public Sprite spriteUR;

	void Awake() {
		hide();
	}

	public void setContent(RarityConst rarity) {
		raritySpriteRender.sprite = getSprite(rarity);
	}

	public void hide() {
		raritySpriteRender.sprite = null;
	}

	private Sprite getSprite(RarityConst rarity) {
		switch (rarity) {
		case RarityConst.RARITY_N: return spriteN;
		case RarityConst.RARITY_R: return spriteR;
		case RarityConst.RARITY_SR: return spriteSR;
		case RarityConst.RARITY_UR: return spriteUR;
		}
		// A rarity outside the four handled values throws instead of showing a sprite.
		throw new UnityException();
	}
}
