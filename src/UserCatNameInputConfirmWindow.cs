/*
 * Confirmation step of cat naming: shows the chosen name and, on yes, sends it with catId to the
 * server. A failed send calls OnNo and destroys the window; the input window's OnNo reactivates
 * that window. Success opens a CatIconDialog whose agree event runs OnYes, and hides this window.
 * isDialog blocks further sends once the result dialog is shown.
 */
using UnityEngine;
using System.Collections;

public class UserCatNameInputConfirmWindow : MonoBehaviour
{
	/// <summary>
	/// 次の表示を出すかのフラグかね？
	/// </summary>
	private bool isDialog = false;
	
	private int catId;
	public int CatId
	{
		set
		{
			catId = value;
		}
	}
	
	public UILabel userCatName;
	public string UserCatName
	{
		set
		{
			this.userCatName.text = value;
		}
	}
	public System.Action OnYes = delegate {};
	public System.Action<string> OnYesName;
	public System.Action OnNo = delegate {};
	
	public GameObject resultWindowPrefab;
	
	public void Exit()
	{
		OnNo();
		GameObject.Destroy(this.gameObject);
	}
	
	public void ToWindowSendInputUserCatName()
	{
		if (!isDialog)
		{
			this.SendInputUserCatName(this.userCatName.text, (success) => {
				
				// 付けられなかったら入力に戻す
				if (!success)
				{
					Exit();
					return;
				}
				
				// 反応結果
				CatIconDialog dialog = CatIconDialog.Popup(this.resultWindowPrefab, catId, "名前をつけたにゃ", userCatName.text, DialogPopup.Type.OK);
				dialog.OnAgreeEvent += OnYes;
				
				this.gameObject.SetActive(false);
				isDialog = true;
			
			});
		}
	}
	
	private void SendInputUserCatName(string userCatName, System.Action<bool> callback)
	{
		NowLoading.setVisible(true);
		System.Collections.Hashtable sendData = new System.Collections.Hashtable() {
			{"uniqueID", SceneBase.UUID},
			{"catId", catId},
			{"userCatName", userCatName},
		};
		SceneBase.dbAccessor.loadStart("sendUserCatName", "CameraLot", sendData, (res) => {
			
			// A missing success value counts as failure.
			bool success = res.getNestResult("result").getValue<bool>("success", false);
			
			NowLoading.setVisible(false);
			
			callback(success);
		
		});


	}
}
