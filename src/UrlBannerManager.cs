/*
 * Shows one banner at a time and rotates to the next every interval seconds, wrapping at the end.
 * With fewer than two banners nothing changes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// バナーを1枚ずつ, 一定時間ごとに切り替えて出す
/// </summary>
public class UrlBannerManager : MonoBehaviour
{
	//切り替え間隔(秒)
	public float interval = 5f;

	private List<UrlBanner> banners = new List<UrlBanner>();
	private int index;
	private float time;

	public void AddBanner(UrlBanner banner)
	{
		banners.Add(banner);
		// Only the banner at the current index starts active, so the first one added shows and the
		// rest stay hidden.
		banner.gameObject.SetActive(banners.Count - 1 == index);
	}

	void Update()
	{
		if (banners.Count < 2) {
			return;
		}
		time += Time.deltaTime;
		if (time >= interval) {
			// time resets to zero rather than subtracting interval.
			time = 0f;
			banners[index].gameObject.SetActive(false);
			index = (index + 1) % banners.Count;
			banners[index].gameObject.SetActive(true);
		}
	}
}
