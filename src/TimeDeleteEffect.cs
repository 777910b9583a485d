/*
 * Destroys its game object destroyTime seconds after it starts.
 */
using UnityEngine;

public class TimeDeleteEffect : MonoBehaviour {

	public float destroyTime = 0.5f;

	void Start () {
		Destroy(gameObject, destroyTime);
		transform.Translate(0, 0, 0);
	}

	void Update () {

	}
}
