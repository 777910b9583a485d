/*
 * Camera gacha scene root. Awake creates the gacha prefab and the label panel, and Start builds
 * the optional URL banner strip and the instant shop under Panel. toShop hides the label and
 * banners, stores the caller's callback and opens the shop with closeShop and reloadCameraGacha as
 * its hooks. closeShop shows both again and runs the stored callback. The label object exists from
 * Awake, before any toShop call.
 */
using UnityEngine;

public class CameraGachaMain : SceneBase
{
	public GameObject	cameraGachaPrefab;
	public GameObject	cameraGachaLabelPrefab;
	public GameObject	cameraGachaInstantShopPrefab;
	public GameObject	bannerPrefab;
	public GameObject	bannerManagerPrefab;
	GameObject			_labelGameObject;
	GameObject			_bannerGameObject;
	GameObject			_shopGameObject;
	/// <summary>
	/// Set by toShop and run by closeShop; each toShop call replaces the previous one.
	/// </summary>
	VoidCallback		_canselShopCallBack;
	UrlBannerManager	bannerManager;
    
	
	protected override void Awake()
	{
		base.Awake ();
		
		Instantiate(cameraGachaPrefab);
		_labelGameObject = Instantiate(cameraGachaLabelPrefab) as GameObject;
	}
		
	// Use this for initialization
	void Start () 
	{
		setupBanner();
		_shopGameObject = Instantiate(cameraGachaInstantShopPrefab) as GameObject;
		_shopGameObject.transform.parent = GameObject.Find( "Panel" ).transform;
		_shopGameObject.transform.localScale = new Vector3( 1f, 1f );
	}
	
		
	// Update is called once per frame
	void Update () 
	{
		
	}
	
	/// <summary>
	/// Runs only when bannerDataList is non-null. An empty list still creates the manager, with no
	/// banners in it.
	/// </summary>
	private void setupBanner()
	{
		if(LoadDataBase<CameraGachaData>.Instance.bannerDataList != null)
		{
			GameObject bgBanner = Instantiate(this.bannerManagerPrefab) as GameObject;
			bgBanner.transform.parent = GameObject.Find("Panel").transform;
			bgBanner.transform.localPosition = new Vector3(-300, 580, 0);
			bgBanner.transform.localScale = this.bannerManagerPrefab.transform.localScale;
			bannerManager = bgBanner.GetComponent<UrlBannerManager>();
			// Each banner is parented to the manager object, copies the banner prefab's position
			// and scale, and is registered with the manager.
			foreach(BannerData eData in LoadDataBase<CameraGachaData>.Instance.bannerDataList)
			{
				GameObject banner = Instantiate(this.bannerPrefab) as GameObject;
				banner.transform.parent = bgBanner.transform;
				banner.transform.localPosition = this.bannerPrefab.transform.localPosition;
				banner.transform.localScale = this.bannerPrefab.transform.localScale;
				UrlBanner urlBanner = banner.GetComponent<UrlBanner>();
				urlBanner.SetParam(eData);

				bannerManager.AddBanner(urlBanner);
			}
		 
			_bannerGameObject = bgBanner;
		}
	}
	
	//ショップ
	public void toShop(VoidCallback canselFunc)
	{
		_labelGameObject.SetActive(false);
		// _bannerGameObject stays null when there was no banner data, hence these checks.
		if(_bannerGameObject!=null){
			_bannerGameObject.SetActive(false);
		}
		_canselShopCallBack = canselFunc;
		
		CameraGachaOpenShop cameraGachaOpenShop = _shopGameObject.GetComponent<CameraGachaOpenShop>();
		cameraGachaOpenShop.openShop( closeShop , reloadCameraGacha );
	}
	
	public void closeShop()
	{
		_labelGameObject.SetActive(true);
		if(_bannerGameObject!=null){
			_bannerGameObject.SetActive(true);
		}
		if(_canselShopCallBack!=null){
			_canselShopCallBack();
		}
	}

	public void reloadCameraGacha()
	{
		//ドレス購入後カメラガチャリストをリロードする
		LoadDataBase<CameraGachaData>.Instance.cameraGachaInit();
	}
	
}
