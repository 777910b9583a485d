/*
 * Redeems a serial code: it sends the typed code with the device's unique ID, then shows a success
 * or failure popup. Success closes the screen and reloads home through Exit. Failure clears the
 * input, and agreeing to the popup allows another attempt.
 */
using System;
using System.Collections;
using UnityEngine;

public class SerialCodeMain : MonoBehaviour
{
	public UIInput serialCode;

	public GameObject confirmPopupPrefab;

	private bool isDialog;

	private void Start()
	{
		base.transform.parent = GameObject.Find("Panel").transform;
		this.serialCode.defaultText = string.Empty;
	}

	public void Exit()
	{
		LoadDataBase<HomeData>.Instance.homeReload(null);
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void ToWindowSendInputSerialCode()
	{
		// isDialog blocks new requests while a result popup is open. It is set after the popup
		// appears and is cleared only on failure.
		if (!this.isDialog)
		{
			this.SendInputSerialCode(this.serialCode.value, delegate(bool success, string message)
			{
				if (success)
				{
					LiliyaAnnounceDialog liliyaAnnounceDialog = LiliyaAnnounceDialog.Popup(this.confirmPopupPrefab, "特典コードを入力するにゃ", message, DialogPopup.Type.OK, LiliyaAnnounceDialog.LiliyaPose.Goro);
					liliyaAnnounceDialog.OnAgreeEvent += new Action(this.Exit);
				}
				else
				{
					LiliyaAnnounceDialog.Popup(this.confirmPopupPrefab, "特典コードを入力するにゃ", message, DialogPopup.Type.OK, LiliyaAnnounceDialog.LiliyaPose.Sad).OnAgreeEvent += () => this.isDialog = false;
					this.serialCode.defaultText = string.Empty;
					this.serialCode.value = string.Empty;
				}
				this.isDialog = true;
			});
		}
	}

	private void SendInputSerialCode(string serialCode, Action<bool, string> callback)
	{
		NowLoading.setVisible(true);
		Hashtable param = new Hashtable
		{
			{
				"uniqueID",
				SceneBase.UUID
			},
			{
				"serialCode",
				serialCode
			}
		};
		SceneBase.dbAccessor.loadStart("sendSerialCode", "SerialCode", param, delegate(DBResult res)
		{
			// A missing success value reads as false, so an incomplete response counts as failure.
			bool success = res.getNestResult("result").getValue<bool>("success", false);
			string message = res.getNestResult("result").getValue<string>("message", null);
			// The loading overlay is hidden before the callback opens a popup.
			NowLoading.setVisible(false);
			callback(success, message);
		}, false, false);
	}
}
