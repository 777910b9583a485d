/*
 * Each frame sets this sprite's sorting order to the parent's y times -10 plus defaultOrder, so
 * lower parents draw in front; y = 1.5 with a default of 2 gives -13.
 */
using UnityEngine;

public class ChildSortOrder : MonoBehaviour {
	public Transform parent;
	public int defaultOrder;
	SpriteRenderer sRenderer;
	
	void Start() {
		sRenderer = GetComponent<SpriteRenderer> ();
	}
	
	void Update () {
		sRenderer.sortingOrder = (int)(parent.position.y * -10) + defaultOrder;
	}
}
