/*
 * First step of cat naming: an input field prefilled with the default name.
 * ToWindowCheckInputUserCatName validates the entry. It does this locally when the entry is empty
 * or unchanged, and otherwise through the server. On success it hides itself and opens the confirm
 * window with catId, the name, OnEnd and OnYesName. On failure it shows a warning dialog with the
 * server's message. isDialog blocks new checks until the confirm window's OnNo or the warning's
 * agree event resets it.
 */
using UnityEngine;
using System.Collections;

public class UserCatNameInputWindow : MonoBehaviour
{
	private int catId;
	public int CatId
	{
		set
		{
			this.catId = value;
		}
	}

	public UIInput userCatName;
	
	public GameObject dialogPopupPrefab;
	
	public GameObject confirmPopupPrefab;
	
	/// <summary>
	/// Setting it fills both the placeholder and the current value, so the field starts with the
	/// default name and an unchanged entry can be recognised later.
	/// </summary>
	public string DefaultCatName
	{
		get
		{
			return this.userCatName.defaultText;
		}
		set
		{
			this.userCatName.defaultText = value;
			this.userCatName.value = value;
		}
	}
	
	/// <summary>
	/// 終了時に呼ばれる
	/// </summary>
	public System.Action OnEnd = delegate {};
	
	/// <summary>
	/// クローズ時に呼ばれる
	/// 未入力時の使用を想定してる
	/// </summary>
	public System.Action OnClose = delegate {};
	public GameObject parentGameObject;
	
	/// <summary>
	/// 一応
	/// </summary>
	public System.Action<string> OnYesName;
	
	/// <summary>
	/// 次の表示を出すかのフラグかね？
	/// </summary>
	private bool isDialog = false;
	
	
	/// <summary>
	/// 初期化時
	/// </summary>
	private void Start()
	{
		if (this.parentGameObject == null)
		{
			this.transform.parent = GameObject.Find( "Panel" ).transform;
		}
		else
		{
			this.transform.parent = this.parentGameObject.transform;
		}
		
		this.transform.localScale = Vector3.one;
	}
	
	/// <summary>
	/// 確認画面にの送り出し
	/// </summary>
	public void ToWindowCheckInputUserCatName()
	{
		if (!isDialog)
		{
			this.CheckInputUserCatName(this.userCatName.value, (success, message) => {
				
				if (success)
				{
					// 確認画面の表示
					GameObject confirmWindow = GameObject.Instantiate( this.confirmPopupPrefab ) as GameObject;
					UserCatNameInputConfirmWindow inputConfirm = confirmWindow.GetComponent<UserCatNameInputConfirmWindow>();
					
					inputConfirm.CatId = this.catId;
					inputConfirm.UserCatName = this.userCatName.value;
					// The confirm window's yes leads to OnEnd, which for cats from toBirth reloads
					// the birth scene or re-initialises the gacha data.
					inputConfirm.OnYes = OnEnd;
					inputConfirm.OnYesName = OnYesName;
					
					// ポップアップ閉じたときのレスポンスだね
					inputConfirm.OnNo = () =>
					{
						this.gameObject.SetActive(true);
						isDialog = false;
					};
					
					
					
					this.gameObject.SetActive(false);
					
				}
				else 
				{
					// 注意喚起画面
					LiliyaAnnounceDialog dialog = LiliyaAnnounceDialog.Popup( this.dialogPopupPrefab, "名前をつけるにゃ", message, DialogPopup.Type.OK, LiliyaAnnounceDialog.LiliyaPose.Sad );
					dialog.OnAgreeEvent += () => {
						isDialog = false;
					};
				}
				
				// This is set after either branch. When validation ran locally, the callback runs
				// synchronously inside CheckInputUserCatName and reaches this line before the call
				// returns.
				isDialog = true;
			});
		}
	}
	
	
	/// <summary>
	/// 入力された名称をサーバーに送る
	/// </summary>
	private void CheckInputUserCatName(string userCatName, System.Action<bool, string> callback)
	{	
		// An empty entry is replaced by the default text and accepted without a server call.
		if (userCatName.Length <= 0){
			this.userCatName.value = this.userCatName.defaultText;
			callback(true, string.Empty);
		}
		else if (string.Equals(this.userCatName.defaultText, userCatName))
		{
			callback(true, string.Empty);
		}
		else 
		{
			NowLoading.setVisible(true);
			System.Collections.Hashtable sendData = new System.Collections.Hashtable() {
				{"uniqueID", SceneBase.UUID},
				{"name", userCatName},
			};
			SceneBase.dbAccessor.loadStart("validate", "Index", sendData, (res) => {
				
				// A missing success value counts as failure. detail becomes the warning text, or
				// null when absent.
				bool success = res.getNestResult("result").getValue<bool>("success", false);
				string message = res.getNestResult("result").getValue<string>("detail", null);
				
				NowLoading.setVisible(false);
	
				callback(success, message);
			
			});
		}
	}
	
	/// <summary>
	/// ポップアップを閉じる
	/// </summary>
	public void ClosePopup()
	{
		this.OnClose();
		GameObject.Destroy( this.gameObject );
	}
}
