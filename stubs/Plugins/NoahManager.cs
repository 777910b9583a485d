// Stand-in for the Noah ad SDK's NoahManager (banner and offer wall). The offer flag is a setting:
// the environment variable NOAH_OFFER ("1" = the offer wall is on).
using UnityEngine;

public class NoahManager
{
	static NoahManager instance;
	public static NoahManager Instance { get { return instance ??= new NoahManager(); } }

	public bool bannerOpen;
	public bool offerOpen;

	public bool GetOfferFlag() { return System.Environment.GetEnvironmentVariable("NOAH_OFFER") == "1"; }
	public void OpenOffer() { offerOpen = true; Debug.Log("Noah: offer wall opened"); }
	public void OpenBanner() { bannerOpen = true; }
	public void CloseBanner() { bannerOpen = false; }
}
