/*
 * Holds the data behind the home scene and fetches it from the server's Home init endpoint.
 * homeInit sends the request and gotoHome handles the reply. gotoHome calls reload to refresh
 * user, cat, camera notice, fish warning, information and birthday data. It then parses
 * background, accessories, places and food, queues a sprite load for each, and queues the move to
 * the home scene last. homeReload repeats only the reload part without leaving the scene. PutFood
 * places food and then runs homeInit again.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using System.Linq;

/// <summary>
/// シーン『ホーム』で利用する諸々
/// </summary>
public class HomeData : LoadDataBase<HomeData> {

    /// <summary>
    /// 選択中ねこ情報(HouseCatDataから引用用)
    /// </summary>
    public List<object> houseCatData
    {
        // Reads and writes go straight to the HouseCatData singleton, so both classes work on one
        // list.
        get { return LoadDataBase<HouseCatData>.Instance.houseCatData; }
        set { LoadDataBase<HouseCatData>.Instance.houseCatData = value; }
    }

    //召喚日数情報
    public List<CatStatus> cameCatStatusData = new List<CatStatus>();

    //現在設置されているアクセサリ情報
    public PutAccessoryData[] accessoryData = new PutAccessoryData[] { };

    //設置情報(置けるものの座標情報)
    public PlaceData[] placeData = new PlaceData[] { };

    //設置中の食べ物情報
    public PutFoodData[] foodData = new PutFoodData[] { };

    //魚削除警告情報
    public List<FishDeleteWarningData> fishDeleteWarningData = new List<FishDeleteWarningData>();

    //インフォメーション開封状況
    public List<InfoNoData> infoNoDataList = new List<InfoNoData>();

    /// <summary>
	/// ホーム画面のモード。
	/// </summary>
	public enum Mode
    {
        /// <summary>
        /// Default is 0, the value HomeMode holds before anything sets it and the one PutFood
        /// restores.
        /// </summary>
        Default = 0,        //初期状況
		SetAccessory,         //設置モード
		PresentDress,         //プレゼントモード
		SetFood,
		SelectHouseCat,
	}

	//自撮りやり放題

	/// <summary>
	/// 残り何回やれるか
	/// </summary>
	public int SelfCameraGachaNum;

	/// <summary>
	/// 最大やっていい回数
	/// </summary>
	public int SelfCameraGachaMax;

    public Mode HomeMode;

    //自分関連(レベルアップで使用するぽ

    /// <summary>
    /// プレゼント所にあるアイテムID(レベルアップで使用する為、一回格納しておかないと演出に移行する前にレベルアップ処理が走って食器を消してしまう)
    /// </summary>
    public int requestItemId;

    //召喚された猫情報
    public List<object> cameCatData = new List<object>();

    //背景情報
    public UserHomeBgData backGroundData;

    //期間限定イベント期間かどうか
    public List<object> eventBinary;

    //こんにちはボイスを再生するかどうか
    public bool isOnceDaily;

    //ログインボイスID
    public int loginVoiceID;
    public int loginVoiceCharaID;

    //誕生日ねこ名
    public List<string> birthDayCatName;     //表示用
    public List<string> birthDayCatID;       //テクスチャID

    //showHome
    public void homeInit()
    {
        NowLoading.setVisible(true);
        NowLoading.fadeIn();

        var param = new Hashtable();
        param.Add("uniqueID", SceneBase.UUID);
        // Invariant culture keeps the timestamp format independent of the device locale.
        param.Add("nowTime", System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));

        SceneBase.dbAccessor.loadStart("init", "Home", param, gotoHome);
    }

    public void gotoHome(DBResult res)
    {
        var resultHash = res.getNestResult("result");

        //注意：ズレがあると困るので必ずリロードと一行目で同じ処理呼ぶ事
        reload(res);

        // Read here and not in reload, so isOnceDaily changes only on a full home load, never on
        // homeReload.
        isOnceDaily = resultHash.getValue("loginBonus", default(bool));

        //広告表示関連情報のアップデート
        AdvertisementData.Instance.UpdateAdvertisementData(resultHash["UserAdvertisementData"]);

        var task = new TaskAsset();

        var list = HomeData.Instance.cameCatData; //召喚ねこ

        //Back
        if (list != null)
        {
            for (var i = 0; i < list.Count; i++)
            {
                // catRes is declared inside the loop body, so each queued lambda captures its own
                // cat record rather than the last one.
                var catRes = new DBResult((IDictionary<string, object>)list[i], string.Empty, string.Empty, null);
                task.add(() =>
                {

                    // Every queued load step calls task.delete inside its completion callback, the
                    // same pattern the final scene-change step uses.
                    Util.getBaseCatSprite(catRes.getValue("cat_id", default(int)), (UnityEngine.Sprite[] obj) =>
                    { task.delete(); });

                });
            }
        }

        backGroundData = new UserHomeBgData(resultHash["UserBackGroundData"]);

        task.add(() =>
        {
            Util.getHomeBgSprite(backGroundData.BgSpriteId, (UnityEngine.Sprite obj) =>
            {
                task.delete();
            });
        });

        // Each placed accessory gets its own sprite load step keyed by its accessory_id.
        accessoryData = ((List<object>)resultHash["putAccessoryData"]).Select(i => new PutAccessoryData(i)).ToArray();  //設置中アクセサリ
        foreach (var info in accessoryData)
        {
            task.add(() =>
            {
                Util.getAccessorySprite(info.accessory_id, (useAfter) =>
                {
                    task.delete();
                }, "m");
            });
        }


        // Places get no load step; they serve only to find food spots below.
        placeData = ((List<object>)resultHash["UserPlaceData"]).Select(i => new PlaceData(i)).ToArray();

        foodData = ((List<object>)resultHash["putFoodData"]).Select(i => new PutFoodData(i)).ToArray();  //設置中食事
        // Sprite steps are queued only for food sent by the server. The placeholders added further
        // down come after this loop and get none.
        foreach (var info in foodData)
        {
            task.add(() =>
            {
                Util.getFoodSprite((useAfter) =>
                {
                    task.delete();
                }, info.itemId, Util.getFoodStep(info.foodAmount,info.foodMaxAmount));
            });
        }

        var foodDataList = new List<PutFoodData>();
        foodDataList.AddRange(foodData);  //設置されているものを、リストに追加するよ

        // Only places of size type 3 take food here. Any such place without server food gets a
        // placeholder with itemId -1 and maximum 1. For example, with places 5 and 7 of type 3 and
        // food only on 5, foodData ends up holding that food plus a placeholder for 7.
        foreach (var info in placeData.Where(i => i.sizeType == 3))
        {
            if (!foodDataList.Any(i => i.placeId == info.placeId))
            {
                //置けるとこが無かったら、ダミー入れる
                var put = new PutFoodData()
                {
                    placeId = info.placeId,
                    itemName = String.Empty,
                    itemId = -1,
                    foodMaxAmount = 1
                };
                foodDataList.Add(put);
            }
        }

        // foodData is replaced, so readers see the real food first, followed by the placeholders.
        foodData = foodDataList.ToArray();

        var loginVoice = resultHash.getNestResult("loginVoiceData");
        HomeData.Instance.loginVoiceID = loginVoice.getValue("voice_id", default(int));
        HomeData.Instance.loginVoiceCharaID = loginVoice.getValue("cat_chara_id", default(int));

        // Added last, so moving to the home scene is the final queued step, after all sprite
        // loads.
        task.add(() =>
        {
            SceneBase.moveScene("home");
            task.delete();
        });

        NowLoading.setVisible(true);
        task.exec();
    }

    /// <summary>
    /// この画面だけを持っている情報をまとめてリロードする際に使用します
    /// </summary>
    public void homeReload(System.Action doneCallBack = null)
    {
        NowLoading.setVisible(true);
        NowLoading.fadeIn();

        var param = new Hashtable();
        param.Add("uniqueID", SceneBase.UUID);
        param.Add("nowTime", System.DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture));

        // Only reload runs here, so background, accessories, places, food and their sprites stay
        // as they were, and the scene does not change.
        SceneBase.dbAccessor.loadStart("init", "Home", param, (res) =>
        {
            reload(res);

            NowLoading.fadeOut();
            NowLoading.setVisible(false);

            // The optional callback runs after the overlay has been hidden.
            if (doneCallBack != null) doneCallBack();
        });
    }

    /// <summary>
    /// HomeDataで持っている情報をリロードする
    /// </summary>
    void reload(DBResult res)
    {
        // gotoHome and homeReload both pass the full reply here, so every field shared by a full
        // load and a refresh is parsed in one place.
        var resultHash = res.getNestResult("result");

        //ユーザーデータ更新
        LoadDataBase<UserData>.Instance.userData = resultHash.getNestResult("UserData");

        //ユーザーIDを保存
        SceneBase.userID = LoadDataBase<UserData>.Instance.status.userID;

        //やりほー
        SelfCameraGachaNum = resultHash.getValue("selfCameraGachaNum", default(int));
        SelfCameraGachaMax = resultHash.getValue("selfCameraGachaMax", default(int));

        cameCatData = (List<object>)resultHash["UserCatData"]; //データベースから引いてきた猫情報リスト
        // Assigning through the property replaces the list held by HouseCatData.
        houseCatData = (List<object>)resultHash["UserHouseCatData"];

        //やりほー出現セリフ
        CameraMain.CAMERA_NOTICE_1 = resultHash.getValue("camera_notice_1", default(string));
        // The notice texts go into CameraMain's static fields, not into this instance.
        CameraMain.CAMERA_NOTICE_2 = resultHash.getValue("camera_notice_2", default(string));
        CameraMain.CAMERA_NOTICE_3 = resultHash.getValue("camera_notice_3", default(string));
        CameraMain.CAMERA_NOTICE_4 = resultHash.getValue("camera_notice_4", default(string));
        CameraMain.CAMERA_NOTICE_5 = resultHash.getValue("camera_notice_5", default(string));
        CameraMain.CAMERA_NOTICE_100 = resultHash.getValue("camera_notice_100", default(string));

        //魚削除警告
        SetupFishDeleteWarning(resultHash.getNestResult("FishDeleteWarningData"));

        //インフォメーション番号(idごと)
        var infoNo = resultHash.getNestResult("InfoNoData");
        // Each key is an information id parsed as an int, and its value is the stored number. For
        // example, key "12" with value 3 gives InfoNoData(12, 3). A non-numeric key makes
        // int.Parse throw.
        infoNoDataList = infoNo.keys.Select(id => new InfoNoData(int.Parse(id), infoNo.getValue(id, 0))).ToList();

        //誕生日、ホーム時のみ再格納する。
        var birthString = resultHash.getValue("birthDayCatName", default(string));
        var birthID = resultHash.getValue("birthDayCatID", default(string));
        // Names and IDs are split separately, so entry i of one list matches entry i of the other
        // only if the server sends both in the same order. An empty string yields one empty entry,
        // not an empty list.
        birthDayCatName = birthString.Split(',').ToList();
        birthDayCatID = birthID.Split(',').ToList();
    }

    /// <summary>
    /// フードを設置する
    /// </summary>
    public void PutFood(int itemId, int placeId)
    {
        NowLoading.setVisible(true);

        var paramHash = new Hashtable();
        paramHash.Add("uniqueID", SceneBase.UUID);
        paramHash.Add("itemID", itemId);
        paramHash.Add("placeID", placeId);

        // The reply is not inspected; the whole home is simply loaded again.
        SceneBase.dbAccessor.loadStart("put", "PutFood", paramHash, (result) =>
        {
            // The mode goes back to Default before homeInit, so the reloaded home starts out of
            // food placement mode.
            HomeData.Instance.HomeMode = Mode.Default;
            HomeData.Instance.homeInit();
        });
    }

    #region Private

    /// <summary>
    /// 魚削除警告情報をセットアップするよ
    /// </summary>
    void SetupFishDeleteWarning( DBResult resultFishDeleteWarningData )
    {
        // A fresh list replaces the old one, so warnings from an earlier load never carry over,
        // and a null reply leaves the list empty.
        HomeData.Instance.fishDeleteWarningData = new List<FishDeleteWarningData>();
        if ( resultFishDeleteWarningData != null ) {
            foreach ( var key in resultFishDeleteWarningData.keys ) {
                // The first three characters of each key are dropped and the rest is parsed as the
                // day, so a key with "12" after its first three characters gives day 12. The key's
                // value becomes the count.
                var nextData = new FishDeleteWarningData( int.Parse( key.Remove( 0, 3 ) ), resultFishDeleteWarningData.getValue( key, 0 ) );
                HomeData.Instance.fishDeleteWarningData.Add( nextData );
            }
        }
    }
    #endregion

}
