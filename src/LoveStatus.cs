/*
 * Displays love progress: setGauge sets the max before the value and writes the text as now/max,
 * for example 30/100, and setLvNum sets the level digits.
 */
using UnityEngine;

public class LoveStatus : MonoBehaviour
{
	public GaugeNGUI		gauge;
	public PicNum			LvNum;
	public UILabel			loveStr;

	private void Awake()
	{
	}
	private void Start()
	{
	}
	private void Update()
	{
	}

	public void setGauge( int nowVal, int maxVal )
	{
		gauge.setMaxValue( maxVal );
		gauge.setValue( nowVal );
		loveStr.text = nowVal + "/" + maxVal;
	}

	public void setLvNum( int num )
	{
		LvNum.setNum( num );
	}
}
