/*
 * Moves a label up 1.5 units, fades its alpha by a third per second and destroys it after half a
 * second, so it fades by only about a sixth.
 */
using UnityEngine;

public class HealLabel : MonoBehaviour {
	UILabel label;
	
	void Start() {
		Destroy (gameObject, 0.5f);
		transform.Translate(0, 1.5f, 0);
		label = transform.FindChild("Label").GetComponent<UILabel>();
	}
	
	void Update () {
		label.color = new Color(label.color.r, label.color.g, label.color.b, label.color.a - (Time.deltaTime / 3));
	}
}
