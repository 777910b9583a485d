/*
 * Spawns n copies of a prefab under this object and lays them out along local X, spaced by offset
 * and centred on the origin. setNum first destroys the previous copies. Then generate stores the
 * new list in _generated, which getGameObject reads by index.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectRow : MonoBehaviour {
	public GameObject gameObjToGenerate;
	public float offset = 0;
	private List<GameObject> _generated = new List<GameObject>();

	public void setNum(int n) {
		clearGenerated();

		List<GameObject> goList   = generate(n);
		List<Vector3>    poseList = getPositionList(n);
		for (int i=0; i<n; i++) {
			goList[i].transform.parent        = this.transform;
			goList[i].transform.localPosition = poseList[i];
		}
	}

	public GameObject getGameObject(int i) {
		int n = _generated.Count;
		if (i >= n) {
			throw new UnityException();
		}
		return _generated[i];
	}

	private void clearGenerated() {
		foreach (var obj in _generated) {
			Destroy(obj);
		}
		_generated.Clear();
	}

	private List<GameObject> generate(int n) {
		List<GameObject> goList = new List<GameObject>();
		for (int i=0; i<n; i++) {
			GameObject generated = Instantiate(gameObjToGenerate) as GameObject;
			goList.Add(generated);
		}
		_generated = goList;
		return goList;
	}

	private List<Vector3> getPositionList(int n) {
		List<Vector3> poseList = new List<Vector3>();

		bool nIsOdd         = (n%2==1);
		// n/2 is integer division. Example with offset 2: n = 3 gives width 2 and positions -2, 0,
		// 2; n = 4 gives (2 - 0.5) * 2 = 3 and positions -3, -1, 1, 3.
		float widthFromLeft = nIsOdd ? n/2 * offset : (n/2-0.5f) * offset;
		float leftEnd       = -widthFromLeft;
		for (int i=0; i<n; i++) {
			float posX = leftEnd + i * offset;
			Vector3 pos = new Vector3(posX, 0, 0);
			poseList.Add(pos);
		}
		return poseList;
	}
	
}
