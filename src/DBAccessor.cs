/*
 * Sends API calls to the game server and routes each reply back to a caller's callback. loadStart
 * and loadStartNoSSL add a request to dbRequest, unless one with the same API name is already
 * queued. Update starts the webRequest coroutine for the front entry whenever nothing is in flight
 * and no error dialog is open. loadDirect and loadDirectNoSSL skip the queue and start at once.
 * webRequest packs, encrypts and posts the fields, then uses the reply's result_code to call back,
 * retry or show a dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using MiniJSON;
using MiniMessagePack;


//ポスト用キー
//c = 管理クラス、f = APIエントリーロジックメソッド

public class DBAccessor : MonoBehaviour {
	// judge allow reconnect or not.
	private enum ContinueStatus { NONE, DIALOG, CONTINUE }
	/// <summary>
	/// Set to DIALOG while a retry or fatal dialog is open; Update sends nothing until reconnect
	/// sets it back to NONE.
	/// </summary>
	private ContinueStatus continueSts;

	private RequestQueue dbRequest;
	/// <summary>
	/// Counts running webRequest coroutines; a direct retry nests one coroutine inside another, so
	/// the count can exceed one.
	/// </summary>
	private int	loadingCount;
	private DialogPopup dialog;
	private GameObject dialogPrefab;
	private OnComplete func;

	public delegate void OnComplete(DBResult res);
	private bool loadingFlag {
		get { return loadingCount > 0; }
		// Assigning true adds one and false subtracts one instead of storing the value, so every
		// true needs a matching false. Start and reset set the count to zero directly.
		set {
			loadingCount += (value)? +1: -1;
			dbRequest.use = loadingCount > 0;
			Debug.Log("loadingFlag:" + value);
		}
	}
	public RequestQueue request {
		get { return dbRequest; }
	}
	public bool nowLoading {
		get { return loadingFlag || !request.empty; }
	}
	public int errorCount {
		get { return dbRequest.errorCount; }
	}

	/// <summary>
	/// Stops every coroutine, including webRequest, and zeroes the counter directly, because
	/// stopped coroutines never reach their own decrement.
	/// </summary>
	public void reset() {
		StopAllCoroutines();
		loadingCount = 0;
		request.reset();
	}
	/**
	 * DB GETメッセージ送信ロジック
	 * @ apiName   : APIのコマンド情報
	 * @ className : APIのエントリ情報
	 * @ post      : 送信したいDB側の処理引数情報
	 * @ callback  : 処理完了後のコールバック処理
	 * @ reconnect : RRTを使用するか(true)しないか(false)
	 * @ isPushFront  :リクエストキューを後ろに積むか(false)とにかく前に積むか(true)
	 * @ comment   : LoadDataBase<xxx>の継承先のresult.NowLoading.setVisibleの設定を
	 * 　　　　　　   関連するAPIを全て把握し忘れないように設定する
	 * 　　　　　　   そうしないとNowLoading.setVisible(false)にならず、真っ暗のままになる
	 */
	public bool loadStart(string apiName, string className, Hashtable post, OnComplete callback, bool reconnect = true, bool isPushFront = false) {
		var request = new Hashtable {
			{"API_NAME", apiName},
			{"CLASS_NAME", className},
			{"POST", post},
			{"CALLBACK", callback},
			{"PUSH_FRONT", isPushFront},
			{"SSL", true},
			{"DIRECT", false},
			{"RECONNECT", reconnect}
		};
		// Only one queued request is allowed per API name. If the name is already queued, nothing
		// is added, false is returned and this callback is never called.
		if (dbRequest.find("API_NAME", apiName) == null)
		{
			Debug.Log("loadStart:"+apiName);
			dbRequest.push(request);
			return true;
		}
		return false;
	}

    public bool loadStartNoSSL(string apiName, string className, Hashtable post, OnComplete callback, bool reconnect = true, bool isPushFront = false) {
        var request = new Hashtable {
            {"API_NAME", apiName},
            {"CLASS_NAME", className},
            {"POST", post},
            {"CALLBACK", callback},
            {"PUSH_FRONT", isPushFront},
            {"SSL", false},
            {"DIRECT", false},
            {"RECONNECT", reconnect}
        };
        if (dbRequest.find("API_NAME", apiName) == null)
        {
            Debug.Log("loadStartSSL:" + apiName);
            dbRequest.push(request);
            return true;
        }
        return false;
    }

	/**
	 * DB GETメッセージ直接送信ロジック
	 */
	public void loadDirect(string apiName, string className, Hashtable post, OnComplete callback) {
		var request = new Hashtable {
			{"API_NAME", apiName},
			{"CLASS_NAME", className},
			{"POST", post},
			{"CALLBACK", callback},
			{"SSL", true},
			{"DIRECT", true}
		};

		Debug.Log("loadDirect:" + apiName);
		// Runs at once, without the queue, the duplicate check or the dialog check, so it can
		// overlap a queued request; on failure it retries by itself with no dialog.
		StartCoroutine("webRequest", request);
	}

	public void loadDirectNoSSL(string apiName, string className, Hashtable post, OnComplete callback) {
		var request = new Hashtable {
			{"API_NAME", apiName},
			{"CLASS_NAME", className},
			{"POST", post},
			{"CALLBACK", callback},
			{"SSL", false},
			{"DIRECT", true}
		};

		Debug.Log("loadDirectSSL:" + apiName);
		StartCoroutine("webRequest", request);
	}

	/**
	 * 通信キューのリトライ
	 */
	public void retry() {
		dbRequest.retry();
	}

	void Awake() {
		dbRequest = new RequestQueue();
		dialogPrefab = transform.GetComponent<SceneBase>().confirmPopupPrefab;
	}


	// Use this for initialization
	void Start() {
		loadingCount = 0;
	}

	// Update is called once per frame
	void Update() {
		if (Input.GetKeyDown(KeyCode.Z)) {
			Debug.Log("request queue - " + dbRequest.empty + "/loading - " + loadingFlag);
		}
		// 送信中なら終了
		if (loadingFlag || dbRequest.empty) return;
		// リクエストキューから送信待機しているリクエストを取得
		var request = dbRequest.front;
		// The front entry is read but not removed; it is popped only after its callback runs, so a
		// failed request stays at the front and is sent again. webRequest raises loadingFlag
		// before its first yield, so the next frame does not start it twice.
		if (request != null && continueSts == ContinueStatus.NONE) {
			// web通信開始
			StartCoroutine("webRequest", request);
		}
	}
	// dbRequestQueueに積まれた情報
	private IEnumerator webRequest(Hashtable request) {
		loadingFlag = true;

		float startTime = Time.realtimeSinceStartup;

		// リクエストAPIパラメータ取得
		var	api			= (string)request["API_NAME"];
		var className	= (string)request["CLASS_NAME"];
		var post		= (Hashtable)request["POST"];
		var isSSL		= (bool)request["SSL"];
		var isDirect	= (bool)request["DIRECT"];
		var defaultReconnect = (bool)request["RECONNECT"];
		var timeoutSeconds	= 10f;
		if(api.Equals("order_coin_confirmed")){
			timeoutSeconds = 30f;
		}

		Debug.Log("web request start. api=" + api + ", classname=" + className);


		// ポスト情報の表示
		if (post != null) {
			foreach (DictionaryEntry postTable in post) {
				Debug.Log(postTable.Key + "/" + postTable.Value);
			}
		}

		// URL選択
		string url = string.Empty;
		if (isSSL) {
			url = Environment.SERVER_API_URL_SSL;
		} else {
			url = Environment.SERVER_API_URL;
		}


		if (string.IsNullOrEmpty(url)) {
			yield break;
		}

		// フォームデータ作成
		WWWForm form = new WWWForm();

		// パラメータを暗号化
		var fields = new Dictionary<string, string>();
		fields["c"] = className;
		fields["f"] = api;
		fields["version"] = "112";
		fields["region"] = Environment.REGION;
		fields["device"] = Environment.DEVICE_NAME;
		fields["resource_version"] = Environment.RESOURCE_VERSION.ToString();
		fields["store"] = Environment.STORE_TYPE.ToString();
		if (post != null) {
			foreach (DictionaryEntry postTable in post) {
				// Post entries are written after the base fields and turned into strings with
				// ToString, so a post key named region would replace Environment.REGION; a null
				// post value throws here.
				fields[postTable.Key.ToString()] = postTable.Value.ToString();
			}
		}
		var packer = new MiniMessagePacker();
		var packed = packer.Pack(fields);
		// The field map becomes MessagePack bytes, then goes through EncryptRJ128, then Base64,
		// and is sent as the single form field p.
		var encrypted = Convert.ToBase64String(EncryptRJ128(packed));
		form.AddField("p", encrypted);

		// web request.
		WWW www = new WWW(url, form);
		bool isError		= false;
		bool isTimeout		= false;
		bool isReconnect	= defaultReconnect;

		float connectionStart = Time.realtimeSinceStartup;
		while (www.isDone == false) {
			var diff = Time.realtimeSinceStartup - connectionStart;
			if (diff >= timeoutSeconds) {
				isTimeout = true;
				break;
			}

			if (!string.IsNullOrEmpty(www.error)) {
				isError = true;
				break;
			}
			yield return 0;
		}
		float responseTime = Time.realtimeSinceStartup;
		Debug.Log("web request finish. op=" + api + " / elapsed=" + (responseTime - startTime));

		DBResult result = null;
		int resultCode = 0;
		bool responseNotEmpty = false;
		var response = new byte[1];

		// No network takes priority over every other outcome: it sets code 100 and forces a
		// reconnect, even if a reply did arrive.
		if (Application.internetReachability == NetworkReachability.NotReachable){
			resultCode = 100;
			isReconnect = true;
		}else if (!isTimeout && !isError) {
			response = www.bytes;
			responseNotEmpty = response.Length > 0;
			Debug.Log(response);

			if (!string.IsNullOrEmpty(www.error)) {
				Debug.LogError("DBAccess failed. <" + www.error + ">");
				isError = true;

			} else if (responseNotEmpty) {
				// DBResult decrypts and unpacks the reply. A missing result_code gives 0, and a
				// reply that fails to decrypt or unpack carries 506.
				result = new DBResult(response, api, className, post);
				resultCode = result.getValue<int>("result_code", 0);
			}
		} else if (isTimeout) {
			isReconnect = true;
			Debug.LogWarning("DBAccess timeout. op=" + api + " / elapsed=" + (responseTime - startTime));
		} else if (isError) {
			Debug.LogError("DBAccess failed. <" + www.error + ">");
		}

		// 接続できても通信内容が無ければReconnect
		if (!responseNotEmpty) {
			// Timeouts, errors and empty bodies never set responseNotEmpty, so all of them take
			// the retry path below, whatever the caller passed as reconnect.
			isReconnect = true;
		}

		// Codes 502 to 505 end in a dialog whose OK quits the app. The coroutine stops without a
		// callback, a pop or lowering loadingFlag, so Update sends nothing more.
		if (resultCode >= 500) {
			if (resultCode == 503 || resultCode == 504) {
				// メンテ中
                this.openDialog("お待ちくださいなのにゃ！", "メンテナンス中にゃ！", () =>
                {
                    // アプリ終了
                    Application.OpenURL("http://www.studio.example");
                    this.quit();
                });
                yield break;
			} else if (resultCode == 505) {
				// バージョンアップ
                this.openDialog("バージョンアップするにゃ！", "新しいバージョンにゃ！", () =>
                {
                    // アプリ終了
                    Application.OpenURL(Environment.GOOGLE_PLAY_URL);
                    this.quit();
                });
                yield break;
			} else if (resultCode == 502) {
                openDialog("素材の更新があるにゃ\nお手数ですが、再度起動して\nほしいにゃ～","素材の更新", delegate {
                    quit();
                });
                yield break;
			}
		}

		// This branch sees code 0 only when a non-empty reply had no result_code, and that case is
		// fatal. Other non-200 codes fall through to the callback, so callers receive codes such
		// as 510 in the result.
		if (resultCode != 200 && !isReconnect) {
			Debug.LogWarning (getErrorMessage (resultCode));
            if (resultCode == 0)
            {
                continueSts = ContinueStatus.DIALOG;
                openDialog("ごめんなさいにゃ、時間を置いてアクセスしてほしいにゃ\nアプリを終了するにゃ", "通信エラー", quit);
                yield break;
            }
        }

		// 201 is fatal at once. Otherwise RETRY counts failures so far: the first failure reads 0
		// and stores 1, the fifth reads 4 and stores 5, and the sixth reads 5 and quits, six
		// attempts in all.
		if (isReconnect && resultCode != 200) {
			bool isResetApplication = (resultCode == 201);
			int retryCount = 0;
			if (request.ContainsKey("RETRY")) {
				retryCount = (int)request["RETRY"];
			}

			if (isResetApplication || retryCount >= 5) {
				continueSts = ContinueStatus.DIALOG;
                openDialog("ごめんなさいにゃ、時間を置いてアクセスしてほしいにゃ\nアプリを終了するにゃ", "通信エラー", quit);
                yield break;
			}
			
			// A queued request gets a dialog whose OK calls reconnect. The entry stays queued with
			// its RETRY count, so Update resends it once the dialog closes.
			if(!isDirect) {
				// Popup
				continueSts = ContinueStatus.DIALOG;
				openDialog(getErrorMessage(resultCode), "通信エラーにゃ！", reconnect);
			}

			if (request.ContainsKey("RETRY")) {
				request["RETRY"] = (int)request["RETRY"] + 1;
			} else {
				request.Add("RETRY", 1);
			}

			Debug.LogWarning("web request retry<" + request["RETRY"] + ">. op=" + api);
			if(isDirect) {
				yield return StartCoroutine("webRequest", request);
			}

		} else {
			// The callback runs before pop, so during the callback the finished request is still
			// queued, and loadStart for the same API name returns false.
			func = (OnComplete)(request["CALLBACK"]);
			if (func != null) {
				func(result);
			}
			if(!isDirect) {
				dbRequest.pop();
			}
		}
		// Lowered on both the retry and the success path, so Update can start the next request or
		// resend this one.
		loadingFlag = false;
	}

	private void reconnect() {
		continueSts = ContinueStatus.NONE;
	}

	private void quit() {
		Application.Quit();
	}

	/// <summary>
	/// Code 0 replaces the text entirely. Other listed codes append to the code prefix, and
	/// unlisted codes return just the prefix and number; for example, 510 gives the prefix, 510, a
	/// line break and its message.
	/// </summary>
	private string getErrorMessage(int resultCode) {
		var message = "エラーコード:" + resultCode;

		switch (resultCode) {
			case 0 :
				message = "ネットワーク接続できないにゃ！ネットワーク接続できる場所で試すにゃ！";
				break;
			case 100 :
				message += "ネットワーク接続がされてないにゃ！";
				break;
			case 201 :
				message += "<The review server.>";
				break;
			case 400 :
				message += "<The abnormalities of a request parameter.>";
				break;
			case 401 :
				message += "<Session ID is invalid. >";
				break;
			case 403 :
				message += "<Processing is refused.>";
				break;
			case 404 :
				message += "<The strange API command was specified.>";
				break;
			case 500 :
				message += "\nサーバが混み合っているにゃ";
				break;
			case 501 :
				message += "\n送信情報が不正だにゃ";
				break;
			case 506:
				message += "\nサーバが混み合っているにゃ";
				break;
			case 510:
				message += "\n猫缶が足りないにゃ";
				break;
			case 511:
				message += "\nおさかなが足りないにゃ";
				break;
			case 512:
				message += "\nかつおぶしが足りないにゃ";
				break;
			case 513:
				message += "\n金の鈴が足りないにゃ";
				break;
			case 514:
				message += "\nレベルの上限だにゃ";
				break;
			case 550:
				message += "\nすでにこの商品は購入済みだにゃ";
				break;
			case 551:
				message += "\n商品情報が見つからないにゃ";
				break;
		}
		return message;
	}

	// build dialog popup
	private void openDialog(string message, string title = "タイトル", VoidCallback yesCallback = null, VoidCallback noCallback = null) {
		DialogPopup.popup(dialogPrefab, message, title, yesCallback, noCallback, DialogPopup.Type.OK);
	}

	/// <summary>
	/// RJ128で暗号化を行います。
	/// </summary>
	/// <returns>The rj block128.</returns>
	/// <param name="message">Message.</param>
	public byte[] EncryptRJ128(byte[] message) {

		RijndaelManaged RijndaelCipher = new RijndaelManaged();
		RijndaelCipher.Padding = PaddingMode.PKCS7;
		RijndaelCipher.Mode = CipherMode.CBC;
		RijndaelCipher.KeySize = 128;
		RijndaelCipher.BlockSize = 128;

		byte[] key = Convert.FromBase64String(Environment.POST_DESCRYPT_KEY);
		byte[] iv = Convert.FromBase64String(Environment.POST_DESCRYPT_IV);

		ICryptoTransform encryptor = RijndaelCipher.CreateEncryptor(key, iv);
		System.IO.MemoryStream ms = new System.IO.MemoryStream();
		CryptoStream cs = new CryptoStream(ms, encryptor,
											CryptoStreamMode.Write);

		// Pads to a whole block by hand in PKCS7 form: 20 bytes get 12 bytes of value 12 to reach
		// 32, and 32 bytes get a full block of 16 bytes of value 16.
		int paddingSize = (RijndaelCipher.BlockSize / 8) -
						  (message.Length % (RijndaelCipher.BlockSize / 8));
		byte[] padding = new byte[paddingSize];
		for (int i = 0; i < paddingSize; i++) {
			padding[i] = (byte)paddingSize;
		}

		int messageBeforeLength = message.Length;
		// Array.Resize swaps in a new array for the local parameter only; the caller's array keeps
		// its length.
		Array.Resize(ref message, messageBeforeLength + paddingSize);
		Array.Copy(padding, 0, message, messageBeforeLength, paddingSize);

		cs.Write(message, 0, message.Length);

		return ms.ToArray();
	}

	protected void DebugBinary(byte[] data, string prefix = "") {
		string hex = string.Empty;
		for (int n = 0; n < data.Length; n++) {
			// Prints hex without zero padding and adds a space after every second byte, so bytes
			// 01, AB, 0C print as 1ab c.
			hex += data[n].ToString("x");
			if (n % 2 == 1) {
				hex += " ";
			}
		}
		Debug.Log(prefix + hex);
	}
}
