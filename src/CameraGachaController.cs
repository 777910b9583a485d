/*
 * Scene-local singleton that turns a camera gacha server result into birth scene parameters and
 * forwards shop requests to CameraGachaMain. toBirth queues one DropStatus per cat in the result.
 * Each carries a callback that opens the cat naming window. It then switches to the birth scene
 * and destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraGachaController : SingletonSceneLocalObject<CameraGachaController>
{
	public CameraGachaMain 					m_CameraGachaMain;
	public GameObject						userCatNameInputWindowPrefab;
	public GameObject 						tutorialPrefab;
	
	//起動時の処理
	void Awake()
	{
		// singleton に対する処理
		this.InstanceCheckOnAwake();
	}
	
	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}
	/// <summary>
	/// Expects res to hold a nested "result" with a "catData" list of dictionaries. The numeric
	/// fields are parsed with int.Parse on their string form, so a missing key or a non-numeric
	/// value throws before the scene changes.
	/// </summary>
	public void toBirth(DBResult res)
	{
		NowLoading.setVisible(false);
		Birth.clearParam();

		DBResult	result = res.getNestResult("result");
		List<object> catData = (List<object>)result["catData"];

		int i = 0;
		foreach(Dictionary<string, object> v in  catData){

			int catID = int.Parse(v["cat_id"].ToString());
			int catCharaID = int.Parse(v["cat_chara_id"].ToString());
			CatColorConst catColor = (CatColorConst)(int.Parse(v["cat_color"].ToString()));
			RarityConst catRarity = (RarityConst)(int.Parse(v["cat_rarity"].ToString()));
			string catName = v["cat_name"].ToString();
			string catComment = v["cat_comment"].ToString();
			// This reads the same cat_name field as catName, and it becomes the naming window's
			// starting text.
			string defaultCatName = v["cat_name"].ToString();
			int texNum = int.Parse(v["TexNum"].ToString());
			int sizeType = int.Parse(v["SizeType"].ToString());
			int dressId = int.Parse(v["dress_id"].ToString());
			// i is 1-based after this step, so with three cats only the third equals
			// catData.Count.
			i = i + 1;

			//最後の猫なら
			if(i == catData.Count){
				Birth.addParam(new DropStatus(catID,catCharaID,catColor,catRarity,catName,catComment,texNum,sizeType,dressId), 
				               () =>{
					
					//名前を付けるポップアップ
					GameObject windowObject = GameObject.Instantiate( this.userCatNameInputWindowPrefab ) as GameObject;
					UserCatNameInputWindow inputName = windowObject.GetComponent<UserCatNameInputWindow>();
					inputName.OnEnd = ()=>{
						// Naming the last cat re-initialises the camera gacha data instead of
						// returning to the birth scene.
						LoadDataBase<CameraGachaData>.Instance.cameraGachaInit();
					};
					
					inputName.CatId = catID;
					
					inputName.DefaultCatName = defaultCatName;
					
					
				});
			}
			else{
				Birth.addParam(new DropStatus(catID,catCharaID,catColor,catRarity,catName,catComment,texNum,sizeType,dressId), 
				               () =>{
					
					//名前を付けるポップアップ
					GameObject windowObject = GameObject.Instantiate( this.userCatNameInputWindowPrefab ) as GameObject;
					UserCatNameInputWindow inputName = windowObject.GetComponent<UserCatNameInputWindow>();
					inputName.OnEnd = ()=>{
						// Naming any earlier cat reloads the birth scene.
						SceneBase.moveScene("birth");
					};
					
					inputName.CatId = catID;
					
					inputName.DefaultCatName = defaultCatName;					
					
				});
			}
		}

		// All parameters are queued before the scene change, and Birth.clearParam above empties
		// the queue first.
		SceneBase.moveScene("birth");
		GameObject.Destroy( this.gameObject );
	}
	
	//ショップ
	public void toShop(VoidCallback canselFunc)
	{
		m_CameraGachaMain.toShop(canselFunc);
	}

}
