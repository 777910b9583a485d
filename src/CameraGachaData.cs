/*
 * Loads the cat camera gacha screen with one server call. The reply fills this singleton with
 * fish, SR ticket and cat counts, draw titles and banners, and it replaces UserData when the reply
 * carries it. After that the scene moves to cameraGacha. BannerData wraps one banner entry's image
 * and link URLs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// バナー(画像とリンク先)
/// </summary>
public class BannerData : DATABASE
{
	public readonly string imageUrl;
	public readonly string linkUrl;

	public BannerData(object obj)
	{
		// The cast throws if obj is not a string-keyed dictionary, and a missing image_url or
		// link_url key throws on lookup.
		var dic = (Dictionary<string, object>)obj;
		imageUrl = toString(dic["image_url"]);
		linkUrl = toString(dic["link_url"]);
	}
}

/// <summary>
/// にゃんこカメラ(ガチャ)画面のデータ
/// </summary>
public class CameraGachaData : LoadDataBase<CameraGachaData>
{
	//おさかな
	public int haveFishNum;
	public int oneNeedFishNum;
	//SRチケット
	public int haveSRTicketNum;
	public int oneNeedSRTicketNum;
	//にゃんこ所持数
	public int haveUserCatNum;
	public int userCatNumMax;

	public string rareGachaOneTitle;
	public string rareGachaMultiTitle;

	public List<BannerData> bannerDataList;

	/// <summary>
	/// カメラガチャ画面へ遷移する
	/// </summary>
	public void cameraGachaInit()
	{
		NowLoading.setVisible(true);
		var param = new Hashtable() {
			{"uniqueID", SceneBase.UUID}
		};

		SceneBase.dbAccessor.loadStart("cameraGachaInit", "CameraGacha", param, (DBResult res) => {
			var result = res.getNestResult("result");

			var userData = result.getNestResult("UserData");
			// UserData is replaced only when the reply includes it, so the earlier status is kept
			// otherwise.
			if (userData != null) {
				LoadDataBase<UserData>.Instance.userData = userData;
			}

			haveFishNum = result.getValue("haveFishNum", 0);
			oneNeedFishNum = result.getValue("oneNeedFishNum", 0);
			haveSRTicketNum = result.getValue("haveSRTicketNum", 0);
			oneNeedSRTicketNum = result.getValue("oneNeedSRTicketNum", 0);
			haveUserCatNum = result.getValue("haveUserCatNum", 0);
			userCatNumMax = result.getValue("userCatNumMax", 0);
			rareGachaOneTitle = result.getValue("rareGachaOneTitle", string.Empty);
			rareGachaMultiTitle = result.getValue("rareGachaMultiTitle", string.Empty);

			// If bannerData is not a list, bannerDataList becomes null rather than empty, so
			// readers must check for null.
			var banners = result["bannerData"] as List<object>;
			bannerDataList = (banners != null) ? banners.Select(i => new BannerData(i)).ToList() : null;

			SceneBase.moveScene("cameraGacha");
		});
	}
}
