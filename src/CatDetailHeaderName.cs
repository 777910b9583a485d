/*
 * Shows the selected cat's default name in this object's label at start.
 */
using UnityEngine;

public class CatDetailHeaderName : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
	{
	    var label = gameObject.GetComponent<UILabel>();
        label.text = LoadDataBase<CatDetailData>.Instance.targetCatData.defaultName;
	}
}
