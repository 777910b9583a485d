/*
 * Destroys its object deleteTime seconds after Start, meanwhile lowering the alpha of child "pic"
 * by deltaTime/alphaPer per frame, which is 0.1 per second at alphaPer 10.
 */
using UnityEngine;

public class FadeDeleteEffect : MonoBehaviour {



	public float deleteTime = 0.5f;
	public int alphaPer = 10;

	private	Transform pic;

	void Start () {


		Destroy(gameObject, deleteTime);
		transform.Translate(0, 0, 0);
		
		pic = (transform.FindChild("pic"));

	}
	
	void Update () {

		pic.renderer.material.color = new Color (pic.renderer.material.color.r, pic.renderer.material.color.g, pic.renderer.material.color.b, pic.renderer.material.color.a - Time.deltaTime / alphaPer);
	}
}
