/*
 * Banner that downloads its image whenever it has data and is active, then sets the image as the
 * sprite. On click it plays a sound and opens the link URL.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// URLの画像を出し, 押すとリンク先を開くバナー
/// </summary>
public class UrlBanner : MonoBehaviour
{
	private BannerData bannerData;
	private Sprite image;

	public void SetParam(BannerData data)
	{
		bannerData = data;
		// Stops any download still running for the previous data.
		StopAllCoroutines();
		if (gameObject.activeInHierarchy) {
			OnEnable();
		}
	}

	//非表示の間は読み込みが止まるので, 表示された時に読み込む
	void OnEnable()
	{
		// No download starts while an image is already loaded or no data is set.
		if (bannerData != null && image == null) {
			StartCoroutine(loadImage());
		}
	}

	IEnumerator loadImage()
	{
		WWW www = new WWW(bannerData.imageUrl);
		yield return www;
		// On error the image stays null, so the next OnEnable tries the download again.
		if (!string.IsNullOrEmpty(www.error)) {
			Debug.LogWarning("banner load error : " + bannerData.imageUrl + " " + www.error);
			yield break;
		}
		Texture2D tex = www.texture;
		// The rect covers the whole texture, and the pivot is at the center.
		image = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
		GetComponent<UI2DSprite>().nextSprite = image;
	}

	void OnClick()
	{
		UtilSound.playVolumeSE(SEConst.SE_BUTTON_SHORT);
		Application.OpenURL(bannerData.linkUrl);
	}
}
