/*
 * Holds one voice line read from a string-keyed server dictionary, with its text, hint and
 * collected flag.
 */
using System.Collections.Generic;

/// <summary>
///　ボイスデータクラス
/// </summary>
public class CollectionVoiceData : DATABASE {
	public int catId;
	public int voiceId;
	public int category;
	public string serif;
	public string hint;
	// 0==思い出アニメーション: 1==スペシャルシチュエーション
	public int releaseType;
	// Animation== 表情(expression_id), Situation==スペシャルシチュエーションイベントID(situation_id)
	public int releaseValue;

	public bool IsCollected { get; private set; }

	public CollectionVoiceData(object srcObject) {
		var srcDic = (Dictionary<string, object>)srcObject;

		// catId here is read from cat_chara_id, so it matches CollectionCatDetailData.catCharaId,
		// not its catId.
		this.catId = toInt(srcDic["cat_chara_id"]);
		this.voiceId = toInt(srcDic["voice_id"]);
		this.category = toInt(srcDic["category"]);
		this.serif = toString(srcDic["serif"]);
		this.hint = toString(srcDic["hint"]);
		// collected goes through toBool, unlike is_new in CollectionCatData, which uses
		// toBoolFromInt.
		this.IsCollected = toBool(srcDic["collected"]);
		this.releaseType = toInt(srcDic["release_type"]);
		this.releaseValue = toInt(srcDic["release_value"]);
	}
}
