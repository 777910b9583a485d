/*
 * Builds the detail record for one cat from a string-keyed server dictionary. Each field is read
 * by a fixed key, and the played accessories and voice lines are wrapped in their own types.
 * Besides filling its own fields, the constructor replaces catVoiceData on the shared
 * Live2dCatData instance, so building one has an effect outside this object.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
///　図鑑ねこ詳細データクラス
/// </summary>
public class CollectionCatDetailData : DATABASE {
	public int catId;
	public int catCharaId;
	public string defaultName;
	public int sex;
	public int color;
	public int age;
	public string birthDay;
	public string personal;
	public string hobby;
	public string talent;
	public string like;
	public string hate;
	public int rarity;
	public string castName;
	public DB_DATA_ACCESSORY[] playedAccessories;

	public int dressID;
	public int live2dTextureNum;
	public int live2dTextureSizeType;
	public int houseCatLoveLv;
	public string name;
	public int comeTimes;
	public int loveLv;
	public int loveExpNow;
	public int loveExpMax;

	public List<CollectionVoiceData> voiceList;

	////////////////////////////////////////////////////////////////////
	public CollectionCatDetailData(object obj) {
		var srcDic = (Dictionary<string, object>)obj;

		this.catId = toInt(srcDic["cat_id"]);
		this.catCharaId = toInt(srcDic["cat_chara_id"]);
		this.defaultName = toString(srcDic["cat_name"]);
		this.sex = toInt(srcDic["cat_sex"]);
		this.color = toInt(srcDic["cat_color"]);
		this.age = toInt(srcDic["cat_age"]);
		this.birthDay = toString(srcDic["cat_birthday"]);
		this.personal = toString(srcDic["cat_personal"]);
		this.hobby = toString(srcDic["cat_hobby"]);
		this.talent = toString(srcDic["cat_talent"]);
		this.like = toString(srcDic["cat_like"]);
		this.hate = toString(srcDic["cat_hate"]);
		this.rarity = toInt(srcDic["cat_rarity"]);
		this.castName = toString(srcDic["cast_name"]);
        this.houseCatLoveLv = toInt(srcDic["house_cat_love_lv"]);
		this.name = toString(srcDic["user_cat_name"]);
		this.comeTimes = toInt(srcDic["come_times"]);

		// played_accessories and voiceData must be lists. A missing key throws
		// KeyNotFoundException and any other type fails the cast, so the exception leaves the
		// constructor.
		this.playedAccessories = ((List<object>)srcDic["played_accessories"]).Select(i => new DB_DATA_ACCESSORY(i)).ToArray();

		this.loveLv = toInt(srcDic["cat_love_lv"]);
		this.loveExpNow = toInt(srcDic["cat_love_exp_now"]);
		this.loveExpMax = toInt(srcDic["cat_love_exp_max"]);

        var voiceData = (List<object>)srcDic["voiceData"];
		// voiceList holds every voice line, whether collected or not.
		this.voiceList = voiceData.Select(i => new CollectionVoiceData(i)).ToList();

		// 回想会話が解放されている場合、解放されている会話データをバックアップとして残しておき
		// アニメーション終了時に戻す

		var unlockedVoices = voiceData.Where (i => {
			// Each entry is wrapped a second time only to test IsCollected; the resulting list
			// keeps the raw source objects, not CollectionVoiceData.
			var d = new CollectionVoiceData (i);
			return d.IsCollected;
		}).ToList();
        // This overwrites the shared Live2dCatData list on every construction, so the detail
        // record built last decides its contents.
        LoadDataBase<Live2dCatData>.Instance.catVoiceData = unlockedVoices;

		this.dressID = toInt(srcDic["dress_id"]);
        this.live2dTextureNum = toInt(srcDic["TexNum"]);
        this.live2dTextureSizeType = toInt(srcDic["SizeType"]);
	}
}
