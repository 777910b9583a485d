using UnityEngine;

public class LoadCntLabel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Needs an object named Panel in the scene; if there is none, Find returns null and this
		// line throws.
		this.transform.parent = GameObject.Find("Panel").transform;
	}
}
