/*
 * Profile edit screen for a user name and a birthday month and day, with the year fixed at 1996.
 * Callers set DefaultUserName, DefaultUserBirthday and IsUserCreateIfNotExist between Awake, which
 * resets them, and Start, which copies them into the input and number lists. Pressing Yes
 * validates the name on the server and shows a confirmation dialog. It then sends the profile to
 * either the create or the change API and finally raises OnCompleteUpdateProfile.
 */
using System;
using System.Linq;
using System.Collections;
using UnityEngine;

public class ProfileMain : MonoBehaviour {
	private const int DEFAULT_BIRTH_YEAR = 1996;

	private NumberList monthNumberList;
	private NumberList dayNumberList;
	private UIInput userName;

	public GameObject profileConfirmDialogPrefab;
	public GameObject annoucePopupPrefab;

	public event Action OnCompleteUpdateProfile;

	public string DefaultUserName {
		get;
		set;
	}

	public string DefaultUserBirthday {
		get;
		set;
	}

	public bool IsUserCreateIfNotExist {
		get;
		set;
	}

	#region 初期化処理
	/// <summary>
	/// Awake runs inside Instantiate, so these defaults are in place before a caller overwrites
	/// them and before Start reads them.
	/// </summary>
	protected void Awake() {
		this.DefaultUserName = string.Empty;
		this.DefaultUserBirthday = string.Empty;
		this.IsUserCreateIfNotExist = false;
	}

	protected virtual void Start() {
		userName = this.transform.FindDeepChild("uiInput_username").GetComponent<UIInput>();
		userName.defaultText = this.DefaultUserName;
		userName.value = this.DefaultUserName;

		DateTime birthday;
		// An empty or malformed string fails to parse, and the lists then start at 1 January.
		if(!DateTime.TryParse(this.DefaultUserBirthday, out birthday)) {
			Debug.LogWarning("DefaultUserBirthday '" + this.DefaultUserBirthday + "' is parse error! use default value.");
			birthday = new DateTime(DEFAULT_BIRTH_YEAR, 1, 1);
		}

		monthNumberList = this.transform.FindDeepChild("monthNumberList").GetComponent<NumberList>();
		monthNumberList.Value = birthday.Month;
		monthNumberList.Selectors = Enumerable.Range(1, 12).ToArray();

		dayNumberList = this.transform.FindDeepChild("dayNumberList").GetComponent<NumberList>();
		dayNumberList.Value = birthday.Day;
		// The day list depends on the month just set, so the month list must be filled first.
		dayNumberList.Selectors = getValidDays(monthNumberList.Value);

		monthNumberList.OnUpdateSelectValue += (monthValue) => {
			dayNumberList.Selectors = getValidDays(monthValue);
			// If the chosen day no longer exists, it drops to the first selector. Day 31 with
			// April chosen becomes day 1, since April offers 1 to 30.
			if(!dayNumberList.Selectors.Any(i => i == dayNumberList.Value)) {
				dayNumberList.Value = dayNumberList.Selectors.First();
			}
		};
		var buttonYes = this.transform.FindDeepChild("buttonYes").GetComponent<SimpleButton>();
		buttonYes.onClickEvent.AddListener(this.CheckUserName);
	}

	private static int[] getValidDays(int month) {
		// 1996 is a leap year, so February offers 29 days and a 29 February birthday stays valid.
		var daysInMonth = DateTime.DaysInMonth(DEFAULT_BIRTH_YEAR, month);
		return Enumerable.Range(1, daysInMonth).ToArray();
	}
	#endregion

	#region プロフィール更新
	/// <summary>
	/// ユーザー名チェック
	/// </summary>
	private void CheckUserName() {
		NowLoading.setVisible(true);

		// The name sent is the label's displayed text, not userName.value.
		var param = new Hashtable() {
			{ "uniqueID", SceneBase.UUID } ,
			{ "name", userName.label.text }
		};

		SceneBase.dbAccessor.loadStart("validate", "Index",param,(DBResult res) => {
			NowLoading.setVisible(false);

			//ユーザー検証
			DBResult callRes = res.getNestResult("result");
			// A missing success flag counts as failure, and detail supplies the text for the
			// failure popup.
			bool isSuccess = callRes.getValue<bool>("success" ,false);
			string messageText = callRes.getValue<string>("detail",null);

			GameObject profilePopup = null;
			if(isSuccess) {
				// The birthday is fixed when validation succeeds; the agree handler sends this
				// value, not one read at click time.
				DateTime birthDay = new DateTime(DEFAULT_BIRTH_YEAR, monthNumberList.Value, dayNumberList.Value);
				string message = "これでいいかにゃ？";

				ProfileConfirmDialog profileDialog = ProfileConfirmDialog.Popup(profileConfirmDialogPrefab, message, userName.label.text, monthNumberList.Value, dayNumberList.Value, DialogPopup.Type.IIE_HAI);
				profileDialog.OnAgreeEvent += () => {
					this.RequestUpdateUserProfile(userName.label.text, birthDay);
				};
				profilePopup = profileDialog.gameObject;
			} else {

				var popup = LiliyaAnnounceDialog.Popup(annoucePopupPrefab, "プロフを設定するにゃ", messageText, DialogPopup.Type.OK, LiliyaAnnounceDialog.LiliyaPose.Sad);
				profilePopup = popup.gameObject;
			}

			// Either popup is moved 0.5 units toward negative z from its local position.
			var profileZ = profilePopup.transform.localPosition;
			profileZ.z -= 0.5f;
			profilePopup.transform.localPosition = profileZ;
			
		},true);
	}

	private void RequestUpdateUserProfile(string playerName , DateTime birthday) {
		var param = new Hashtable();
		param.Add("uniqueID", SceneBase.UUID);
		param.Add("name", playerName);
		// Sent as, for example, 1996-02-29.
		param.Add("birthday", birthday.ToString("yyyy-MM-dd"));
		param.Add("os_type" , Util.getOS());

		NowLoading.setVisible(true);

		//制作するためのAPIとプロフィールを編集するAPIを切り替える必要がある
		var updateApi = IsUserCreateIfNotExist ? "userCreate" : "changePlayerProfile";
		SceneBase.dbAccessor.loadStart(updateApi, "Index",param,(DBResult res) => {

			NowLoading.setVisible(false);

			//登録処理
			DBResult callRes = res.getNestResult("result");
			bool isSuccess = callRes.getValue<bool>("success" ,false);
			string detailText = callRes.getValue<string>("detail",null);

			GameObject profilePopup = null;
			if(isSuccess) {
				ProfileConfirmDialog dialog = ProfileConfirmDialog.Popup(profileConfirmDialogPrefab, detailText,playerName,
				                                                         monthNumberList.Value,
				                                                         dayNumberList.Value,
				                                                         	DialogPopup.Type.OK);
				// Completion follows only after the user acknowledges the OK dialog.
				dialog.OnAgreeEvent += this.CompleteUpdateUserProfile;
				profilePopup = dialog.gameObject;
			} else {
				//アナウンス
				var popup = LiliyaAnnounceDialog.Popup(annoucePopupPrefab, "プロフを設定するにゃ", detailText, DialogPopup.Type.OK, LiliyaAnnounceDialog.LiliyaPose.Sad);
				profilePopup = popup.gameObject;
			}

			var profileZ = profilePopup.transform.localPosition;
			profileZ.z -= 0.5f;
			profilePopup.transform.localPosition = profileZ;
		},true);
	}

	private void CompleteUpdateUserProfile() {
		// With no subscriber, a handler that destroys this screen is added. It stays subscribed,
		// so any later completion also destroys the screen.
		if(this.OnCompleteUpdateProfile == null) {
			this.OnCompleteUpdateProfile += () => {
				//本体を削除する、外部でハンドリングしているならそっちで行う
				GameObject.Destroy(this.gameObject);
			};
		}
		this.OnCompleteUpdateProfile();
	}

	public void UpdateLocalUserProfile() {
		LoadDataBase<UserData>.Instance.status.name = userName.label.text;
		// Builds the same 1996 date as the server request, so the local status matches what was
		// sent.
		DateTime birthDay = new DateTime(DEFAULT_BIRTH_YEAR, monthNumberList.Value, dayNumberList.Value);
		LoadDataBase<UserData>.Instance.status.birthday = birthDay.ToString("yyyy-MM-dd");
	}
	#endregion
}
