/*
 * Label panel that moves itself under the scene object named Panel on Awake. On Start it fills
 * four labels from CameraGachaData: the two rare gacha titles, the SR ticket count and the fish
 * count. The texts are only set in Start.
 */
using UnityEngine;

public class CameraGachaLabel : MonoBehaviour 
{
	public UILabel	rareOneTitle;
	public UILabel	rareMultiTitle;
	public UILabel	SRTicketNum;
	public UILabel	fishNum;
	
	// Use this for initialization
	void Awake () 
	{
		transform.parent = GameObject.Find( "Panel" ).transform;
		gameObject.transform.localScale = new Vector3( 1f, 1f );
		
	}

	void Start()
	{
		rareOneTitle.text 	= LoadDataBase<CameraGachaData>.Instance.rareGachaOneTitle;
		rareMultiTitle.text = LoadDataBase<CameraGachaData>.Instance.rareGachaMultiTitle;
		SRTicketNum.text = LoadDataBase<CameraGachaData>.Instance.haveSRTicketNum.ToString();
		fishNum.text = LoadDataBase<CameraGachaData>.Instance.haveFishNum.ToString();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
