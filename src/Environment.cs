// 接続先・バージョンなどの環境設定
public static class Environment {
	// ゲームサーバー(このマシン). ポートは環境変数 GAME_SERVER_PORT (既定 8080)
	public static int SERVER_PORT = int.Parse(System.Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8080");
	/// <summary>
	/// Built on every read, so it always uses the current SERVER_PORT.
	/// </summary>
	public static string SERVER_API_URL { get { return "http://127.0.0.1:" + SERVER_PORT + "/"; } }
	/// <summary>
	/// Returns the same plain-http address as SERVER_API_URL.
	/// </summary>
	public static string SERVER_API_URL_SSL { get { return SERVER_API_URL; } }
	public static string ASSETBUNDLE_URL { get { return SERVER_API_URL + "assetbundle/"; } }
	public static string HTML_RESOURCE_URL { get { return SERVER_API_URL + "html"; } }

	// 通信の暗号鍵(AES-128-CBC, Base64). POST_は送信用, それ以外は受信用
	public const string POST_DESCRYPT_KEY = "TnlhbmtvUG9zdEtleTAwMQ==";	// "NyankoPostKey001"
	public const string POST_DESCRYPT_IV = "TnlhbmtvUG9zdEl2MDAwMQ==";	// "NyankoPostIv0001"
	public const string DESCRYPT_KEY = "TnlhbmtvUmVzcEtleTAwMQ==";		// "NyankoRespKey001"
	public const string DESCRYPT_IV = "TnlhbmtvUmVzcEl2MDAwMQ==";		// "NyankoRespIv0001"

	public const string REGION = "jp";
	public const string DEVICE_NAME = "android";
	public const int STORE_TYPE = 1;	// Google Play

	// getBundleVersionで受け取る
	public static int IOS_INVITE_VERSION;
	/// <summary>
	/// These stay 0 until the bundle version reply assigns them.
	/// </summary>
	public static int RESOURCE_VERSION;
	public static int OTHER_BUNDLE_VERSION;
	public static int SKILL_BUNDLE_VERSION;
	public static int EVENT_BUNDLE_VERSION;
	public static int ACCESSORY_BUNDLE_VERSION;
	public static int CHARA_BUNDLE_VERSION;
	public static int CHARA2_BUNDLE_VERSION;
	public static int CHARA3_BUNDLE_VERSION;
	public static int VOICE_BUNDLE_VERSION;
	public static int VOICE2_BUNDLE_VERSION;
	public static int VOICE3_BUNDLE_VERSION;
	// このID以下のネコ/キャラが1つ目(2つ目)のバンドルに入っている
	public static int VER1_BUNDLE_CAT_ID;
	public static int VER2_BUNDLE_CAT_ID;
	public static int VER1_BUNDLE_CHARA_ID;
	public static int VER2_BUNDLE_CHARA_ID;
	public static string TITLE_CALL_CHARA_IDS;
	public static string GOOGLE_PLAY_ID;
	public static uint APPLE_STORE_ID;
	public static string APPLE_STORE_NAME;

	/// <summary>
	/// Reads GOOGLE_PLAY_ID on each access, so the id part is missing until that field is assigned.
	/// </summary>
	public static string GOOGLE_PLAY_URL { get { return "https://play.google.com/store/apps/details?id=" + GOOGLE_PLAY_ID; } }
}
