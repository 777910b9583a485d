/*
 * Page indicator that shows exactly one of its two sprites and starts unselected on Awake.
 */
using UnityEngine;

public class PagerPoint : MonoBehaviour {
	public SpriteRenderer selectedSprite;
	public SpriteRenderer notSelectedSprite;

	void Awake() {
		setSelected(false);
	}

	public void setSelected(bool selected) {
		selectedSprite.enabled    =  selected;
		notSelectedSprite.enabled = !selected;
	}
}
