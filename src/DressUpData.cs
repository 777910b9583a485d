/*
 * Loads dress-up state from the server and then switches scenes. dressUpInit records the chosen
 * cat and dress, shows the loading overlay and sends the DressUp init request. gotoDressUp handles
 * the reply: it copies user, cat and voice data into shared singletons and this instance, then
 * runs a task queue whose one step moves to the dressUp scene.
 */
using System.Collections;
using System.Collections.Generic;
using System;

public class DressUpData : LoadDataBase<DressUpData> {
	/// <summary>
	/// 選択中ねこID
	/// </summary>
	public int catID;

	/// <summary>
	/// 選択中ドレス（テクスチャ）番号
	/// </summary>
	public int dressID;

	/// <summary>
	/// ねこテクスチャ番号
	/// </summary>
	public int texNum;

	/// <summary>
	/// 大中小
	/// </summary>
	public int sizeType;

	//召喚された猫情報
	public IDictionary<string, object> cameCatData = new Dictionary<string, object>();

	//所持中の猫ボイス情報
	public IList<object> catVoiceData = new List<object>();

	/// <summary>
	/// ゲーム開始時に再生する音声ID
	/// </summary>
	public int startVoiceID;

	/// <summary>
	/// ゲーム開始時に再生する音声の台詞
	/// </summary>
	public string startSerif = string.Empty;

	//show dress up.
	public void dressUpInit ( int catID_,int dressID_ ) {

		catID = catID_;
		dressID = dressID_;

		NowLoading.setVisible(true);
		NowLoading.fadeIn();

		var param = new Hashtable();

		param.Add( "uniqueID"	, SceneBase.UUID );
		param.Add( "catID"	,catID );
		param.Add( "dressID"	, dressID );
		// Invariant culture keeps the timestamp format the same whatever the device locale.
		param.Add("nowTime", System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));
		SceneBase.dbAccessor.loadStart( "init","DressUp",param,gotoDressUp );
	}

	public void gotoDressUp( DBResult res ) {
		var resultHash = res.getNestResult("result");

		var task = new TaskAsset();
		task.add(() => {

			SceneBase.moveScene("dressUp");
			task.delete();
		});

		// User data goes into the UserData singleton, so other scenes reading it see this reply.
		LoadDataBase<UserData>.Instance.userData = resultHash.getNestResult("UserData");
		cameCatData = (IDictionary<string, object>)resultHash["UserCatData"];
		// The voice list is stored on the Live2dCatData singleton, not in this class's
		// catVoiceData field.
		LoadDataBase<Live2dCatData>.Instance.catVoiceData = (List<object>)resultHash["UserVoiceData"];

		texNum = resultHash.getValue("TexNum", 0);
		sizeType = resultHash.getValue("SizeType", 0);

		var startVoiceData = resultHash.getNestResult("startVoiceData");
		startVoiceID = startVoiceData.getValue("voice_id", 0);
		startSerif = startVoiceData.getValue("serif", default(string));

		// The scene change is queued above but started only here, after every field has been
		// filled, so the dressUp scene reads the new values.
		NowLoading.setVisible(true);
		task.exec();
	}

}
