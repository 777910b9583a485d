/*
 * InviteCodeData holds the invite state. Its init posts "clientInfo" to "Invite" with the UUID,
 * copies the nested "result" fields and then calls back. Its inputInviteCode posts an entered code
 * to "invitedBy" and reports the returned success flag. InviteCodeMain creates this data on Start
 * and shows the select window once loading finishes. It then moves among activeManager targets 0
 * to 3: select, own invite info, code entry and reward result. The window methods read the loaded
 * fields, so they depend on init's callback having run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class InviteCodeData
{
	public bool 	enableInputInviteCode;				//使用可不可のフラグ
	public int 		numPersonToBeInvited;			//招待できる人数
	public int 		invite_gift_type;			//招待ギフト種類ID
	public int 		invite_gift_item_id;			//招待ギフトアイテムID
	public int 		invite_gift_item_num;			//招待ギフトアイテム数
	public string 	playerCode;					//招待コード
	public int 		numPersonInvited;				//すでに招待した人数
	
	public int 		input_invite_code_gift_type;	//プレゼントギフト種類ID
	public int 		input_invite_code_gift_item_id;//プレゼントギフトアイテムID
	public int 		input_invite_code_gift_item_num;//プレゼントギフトアイテム数
		
	/// <summary>
	/// The loading indicator stays visible until the response arrives. Any field missing from the
	/// result falls back to false, 0 or null, and the callback runs only after every field has been
	/// assigned.
	/// </summary>
	public void init (System.Action callback) {
		NowLoading.setVisible(true);
		Hashtable sendData = new Hashtable() {
				{"uniqueID", SceneBase.UUID}
		};
		SceneBase.dbAccessor.loadStart("clientInfo", "Invite", sendData, (DBResult res) => {
				NowLoading.setVisible(false);
				//リクエスト完了時に呼びたい処理
				DBResult result = res.getNestResult("result");
				enableInputInviteCode = result.getValue("enableInputInviteCode", false);
				numPersonToBeInvited = result.getValue("numPersonToBeInvited", 0);
				invite_gift_type = result.getValue("invite_gift_type", 0);
				invite_gift_item_id = result.getValue("invite_gift_item_id", 0);
				invite_gift_item_num = result.getValue("invite_gift_item_num", 0);
				playerCode = result.getValue<string>("playerCode", null);
				numPersonInvited = result.getValue("numPersonInvited", 0);
				input_invite_code_gift_type = result.getValue("input_invite_code_gift_type", 0);
				input_invite_code_gift_item_id = result.getValue("input_invite_code_gift_item_id", 0);
				input_invite_code_gift_item_num = result.getValue("input_invite_code_gift_item_num", 0);
				callback();				
			}, true, false);
	}
	
	/// <summary>
	/// The code is passed through Util.ChangeIdString before it is sent. A result without "success"
	/// reports false.
	/// </summary>
	public virtual void inputInviteCode(string inviteCode, Action<bool> callback) {
		NowLoading.setVisible(true);
		
		string inviteCodeChange = Util.ChangeIdString(inviteCode);

		Hashtable sendData = new Hashtable() {
					{"uniqueID", SceneBase.UUID},
					{"inviteCode", inviteCodeChange}
		};
			
		SceneBase.dbAccessor.loadStart("invitedBy", "Invite", sendData, (DBResult res) => {
			NowLoading.setVisible(false);
			DBResult result = res.getNestResult("result");
			bool success = result.getValue("success", false);
			callback(success);
		}, false, false);
	}
}

public class InviteCodeMain : MonoBehaviour {	
	public GameObject confirmPopupPrefab;
	public ActiveManager activeManager; 

	[SerializeField]
	private InviteCodeData data;
	public NGUIButtonBase w1_buttonMyInvite;
	public NGUIButtonBase w1_buttonInputInviteCode;
	public ActiveManager spriteInputInviteCode;
	
	public UILabel w11_numPersonToBeInvited;
	public UI2DSprite w11_item;
	public UILabel w11_num_item;
	public UILabel w11_playerCode;
	public UILabel w11_numPersonInvited;
	
	public UIInput w12_inviteCodeInput;
	
	public UI2DSprite w121_item;
	public UILabel w121_num_item;
	
	/// <summary>
	/// init completes asynchronously, and toWindowSelect is its callback, so no window is shown
	/// until the data has loaded.
	/// </summary>
	void Start () {		
		this.data = new InviteCodeData();
		this.data.init(toWindowSelect);
	}

	public void exit() {
		LoadDataBase<HomeData>.Instance.homeReload();
		Destroy (this.gameObject);
	}

	/// <summary>
	/// The input button follows enableInputInviteCode, and the sprite manager shows target 0 when
	/// input is allowed and target 1 when it is not.
	/// </summary>
	public void toWindowSelect() {
		w1_buttonInputInviteCode.isEnabled = data.enableInputInviteCode;
		int selectSpriteIndex = data.enableInputInviteCode ? 0 : 1;
		spriteInputInviteCode.setUnique(spriteInputInviteCode.targets[selectSpriteIndex], true);


		activeManager.setUnique(activeManager.targets[0], true);
	}

	public void toWindowMyInvite() {
		w11_numPersonToBeInvited.text = data.numPersonToBeInvited.ToString();
		Util.getRewardSprite((sp) => {w11_item.sprite2D = sp;}, data.invite_gift_type, data.invite_gift_item_id);
		w11_num_item.text = data.invite_gift_item_num.ToString();
		// Dots are shown as spaces here but removed in share messages, so "ABC.DEF" displays as
		// "ABC DEF" and is sent as "ABCDEF".
		w11_playerCode.text = data.playerCode.ToString().Replace(".", " ");
		w11_numPersonInvited.text = data.numPersonInvited.ToString();

		activeManager.setUnique(activeManager.targets[1], true);
	}

	public void copyToClipboard() {
		// Copies the stored code as is, dots included.
		UniPasteBoard.SetClipBoardString(data.playerCode);
	}
	
	public void inviteByLine() {
		this.sendLogForInviteCodeSend();
		Util.postToLine(InviteMessage(data.playerCode.ToString().Replace(".", string.Empty)));
	}
	
	public void inviteByTwitter() {
		this.sendLogForInviteCodeSend();
		Util.postToTwitter(InviteMessage(data.playerCode.ToString().Replace(".", string.Empty)), "#りりとも #ねこさば");
	}
	
	/// <summary>
	/// Builds the intro line, the code, the download prompt and Environment.GOOGLE_PLAY_URL, each
	/// ending with a newline.
	/// </summary>
	private string InviteMessage(string playerCode) {
		string msg = "招待コードにゃ！\n" + playerCode + "\nここからダウンロードして欲しいにゃ！\n";
		msg += Environment.GOOGLE_PLAY_URL + "\n";
		
		return msg;
	}

	public void toWindowInputInvite() {
		activeManager.setUnique(activeManager.targets[2], true);
	}

	public void toWindowInputInviteResult() {

		string inviteCode = w12_inviteCodeInput.value;
		Debug.Log("inviteCode:" + inviteCode);
		// On success, the reward fields loaded by init fill the result window (target 3). On
		// failure, an error dialog opens and the entry window stays up.
		data.inputInviteCode (inviteCode, (success) => {
			if(success) {
				Util.getRewardSprite((sp) => {w121_item.sprite2D = sp;}, data.input_invite_code_gift_type, data.input_invite_code_gift_item_id);
				w121_num_item.text =  data.input_invite_code_gift_item_num.ToString();

				activeManager.setUnique(activeManager.targets[3], true);
			} else {
				DialogPopup.popup(this.confirmPopupPrefab, "入力したコードが間違ってるにゃ！", null, null, null, DialogPopup.Type.OK);
			}	
			
		});
		
		
		
	}

	/// <summary>
	/// Callback shapes used by the log callbacks in sendLogForInviteCodeSend.
	/// </summary>
	public delegate void OnSuccess();
	public delegate void OnError(string errorCode, string detail);
	
	/// <summary>
	/// Builds log parameters that use the user id both as uid and as invite_code, with zero service
	/// and campaign ids, plus two callbacks that only write to the debug log.
	/// </summary>
	private void sendLogForInviteCodeSend() {
		var param = new Dictionary<string, object> ();
		param ["uid"] = SceneBase.userID;
		param ["social_service_id"] = 0;
		param ["campaign_id"] = 0;
		param ["campaign_name"] = string.Empty;
		param ["invite_code"] = SceneBase.userID; 
		param ["version"] = "112"; 
		OnSuccess successCallback = () => Debug.Log("SendLogData:Success");
		OnError errorCallback = (errorCode, errorMsg) => Debug.Log("SendLogData:Error_ErrorCode:" + errorCode + "_ErrorMsg:" + errorMsg);
	}
}
