// Stand-in for the SocialConnector plug-in (the OS share sheet): keeps and prints what it was asked to share.
using UnityEngine;

public static class SocialConnector
{
	public static string text, url, imagePath;

	public static void Share(string text, string url, string imagePath)
	{
		SocialConnector.text = text;
		SocialConnector.url = url;
		SocialConnector.imagePath = imagePath;
		Debug.Log("share: " + text + " " + url + " " + imagePath);
	}
}
