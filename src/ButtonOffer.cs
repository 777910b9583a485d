/*
 * Keeps this button visible only while GetOfferFlag is true, so IsShow cannot show it otherwise; a
 * click plays a sound and calls OpenOffer.
 */
using UnityEngine;

public class ButtonOffer : ButtonBase
{
	public bool IsShow
	{
		set
		{
			if (NoahManager.Instance.GetOfferFlag())
			{
				base.gameObject.SetActive(value);
			}
		}
	}

	protected override void Awake()
	{
		base.Awake();
		base.gameObject.SetActive(NoahManager.Instance.GetOfferFlag());
	}

	protected override void exec()
	{
		UtilSound.playVolumeSE(SEConst.SE_HEAL);
		Debug.Log("nyanko_noah : NoahManager.Instance.OpenOffer()");
		NoahManager.Instance.OpenOffer();
	}
}
