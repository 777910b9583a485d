/*
 * A terms-of-service popup shown before a profile is created. popup instantiates the prefab, and
 * init shows the first target in manager. Disagreeing opens a warning dialog. Agreeing spawns the
 * profile screen, links home loading to profile completion, and then destroys this popup.
 */
using UnityEngine;

//スタート
public class StartMain : MonoBehaviour
{
	public GameObject confirmPopupPrefab;
	bool isDialog;
	public GameObject profileMainPrefab;
	public string defaultName=string.Empty;
	public ActiveManager manager;

	void exit(){
		Destroy(gameObject);
	}

	public void init(string defaultName=""){
		this.defaultName=defaultName;
		toWindowAgreement();
	}

	public static void popup(StartMain prefab, string defaultName=""){
		GameObject startObj = Instantiate(prefab.gameObject) as GameObject;
		var startMain=startObj.GetComponent<StartMain>();
		startMain.init(defaultName);
	}

	void toWindowAgreement()
	{
		//利用規約画面表示
		manager.setUnique(manager.targets[0],true);
	}

	public void onWindowAgreementClose()
	{
		exit();
	}

	public void onWindowAgreementDisagree()
	{
		// isDialog is never set back to false, so the warning dialog opens at most once per popup.
		// exit is passed to the dialog as its callback.
		if(!isDialog){
			isDialog=true;
			DialogPopup.popup(confirmPopupPrefab,"プレイするには利用規約に同意していただく必要がございます。",null,exit);
		}
	}

	public void onWindowAgreementAgree()
	{
		//プロフィール入力へ
		GameObject profileMainObj = Instantiate(profileMainPrefab) as GameObject;
		ProfileMain profileMainScr = profileMainObj.GetComponent<ProfileMain>();
		// The handler below is attached before exit destroys this popup, so toHome is registered
		// before the object goes away.
		profileMainScr.IsUserCreateIfNotExist = true;

		// プロフィール入力完了したら家に飛ぶ
		profileMainScr.OnCompleteUpdateProfile += this.toHome;

		SceneBase.clearTutorialPlayerPrefs();

		exit();
	}

	//ホーム画面へ
	private void toHome()
	{
		LoadDataBase<HomeData>.Instance.homeInit();
	}
}
