/*
 * Each frame, after all Update calls, keeps an accessory's sprite one sorting order above the cat
 * picture two parents up.
 */
using UnityEngine;

/// <summary>
/// ねこに付けたアクセサリを、ねこの絵(pic)の一つ上に描く
/// </summary>
public class AccessorySortOrder : MonoBehaviour {
	SpriteRenderer sRenderer;
	SpriteRenderer picRenderer;

	void Start() {
		sRenderer = GetComponent<SpriteRenderer>();
		//accessory -> accessoryRoot -> pic
		picRenderer = transform.parent.parent.GetComponent<SpriteRenderer>();
	}

	void LateUpdate() {
		sRenderer.sortingOrder = picRenderer.sortingOrder + 1;
	}
}
