/*
 * Holds the player's profile, currencies, counters and item stock as given by its caller. The
 * constructor delegates to init, and init assigns every field, so an existing instance can be
 * refreshed in place with new values. Most values are read-only. Only name, nadePoint, npLeftTime,
 * can and birthday have setters, and lv changes through setLv. GetHasCount turns a gift type and
 * an item id into the matching held amount.
 */
using UnityEngine;

/// <summary>
/// プレイヤーステータス
/// </summary>
public class PlayerStatus{

	private int _userID;
	private string _name;
	private int _nadePoint;
	private int _npLeftTime;
	private int _lv;
	private int _maxExp;
	private int _minExp;
	private int _exp;
	private int _bell;
	private int _goldBell;
	private int _can;
	private string _birthday;
	private int _roomMaxNum;
	private int _presentNum;
	private int _noticeNum;
	private int _missionItemNum;
	private int _friendRequestNum;
	private int _cameraTutorial;
	private int _catNum;
	private int _catMax;
	private int _katuobushi;
	private int _koukyuKatuobushi;
	private int _saikoukyuKatuobushi;

	/// <summary>
	/// The argument order here and in init must match, because the constructor forwards its
	/// parameters to init position by position.
	/// </summary>
	public PlayerStatus(int userID,string name,int nadePoint,int nadePointTime,int lv,int maxExp,int minExp,int exp,int bell,int goldBell,int fish,int can,string birthday,int roomMaxNum,int presentNum,int noticeNum,
		int missionItemNum,int friendRequestNum,int cameraTutorial,int catNum,int catMax,int katuobushi,int koukyuKatuobushi,int saikoukyuKatuobushi){
		init(userID,name,nadePoint,nadePointTime,lv,maxExp,minExp,exp,bell,goldBell,fish,can,birthday,roomMaxNum,presentNum,noticeNum,missionItemNum,friendRequestNum,cameraTutorial,catNum,catMax,katuobushi,koukyuKatuobushi,saikoukyuKatuobushi);
	}

	public void init(int userID,string name,int nadePoint,int nadePointTime,int lv,int maxExp,int minExp,int exp,int bell,int goldBell,int fish,int can,string birthday,int roomMaxNum,int presentNum,int noticeNum,
		int missionItemNum,int friendRequestNum,int cameraTutorial,int catNum,int catMax,int katuobushi,int koukyuKatuobushi,int saikoukyuKatuobushi){
		_userID = userID;
		_name = name;
		_nadePoint=nadePoint;
		// nadePointTime is stored under the npLeftTime name, which is the time left until nade
		// points recover.
		_npLeftTime=nadePointTime;
		Debug.Log("★★★★★★★★★★★★★★★★★★★★★★★★★★★★★★★★★★★★★★★★★★★★★npLeftTime:"+_npLeftTime);
		_lv=lv;
		_maxExp=maxExp;
		_minExp=minExp;
		_exp=exp;
		_bell=bell;
		_goldBell=goldBell;
		_can=can;
		_birthday=birthday;

		// Stores one more than the value passed in. For example, 10 from the caller reads back as
		// 11 from roomMaxNum.
		_roomMaxNum = roomMaxNum+1;
		_presentNum=presentNum;
		_noticeNum=noticeNum;
		_missionItemNum=missionItemNum;
		_friendRequestNum=friendRequestNum;
		_cameraTutorial=cameraTutorial;
		_catNum=catNum;
		_catMax=catMax;
		_katuobushi=katuobushi;
		_koukyuKatuobushi=koukyuKatuobushi;
		_saikoukyuKatuobushi=saikoukyuKatuobushi;
	}

	/// <summary>
	/// ID
	/// </summary>
	/// <value>The userID.</value>
	public int userID{
		get{return _userID;}
	}

	/// <summary>
	/// 名前
	/// </summary>
	public string name{
		get{return _name;}
		// Setters such as this one let callers change a single value locally without re-running
		// init.
		set{_name=value;}
	}

	/// <summary>
	/// なで残ポイント
	/// </summary>
	public int nadePoint{
		get{return _nadePoint;}
		set{_nadePoint=value;}
	}

	/// <summary>
	/// なでポイント回復までの残り時間
	/// </summary>
	public int npLeftTime{
		get{return _npLeftTime;}
		set{_npLeftTime=value;}
	}

	/// <summary>
	/// レベル
	/// </summary>
	/// <value>The lv.</value>
	public int lv{
		get{return _lv;}
	}

	/// <summary>
	/// エクスペリエンス
	/// </summary>
	/// <value>The Exp.</value>
	public int exp{
		get{return _exp;}
	}

	/// <summary>
	/// 次のレベルに必要な経験値
	/// </summary>
	public int maxExp{
		get{return _maxExp;}
	}

	/// <summary>
	/// 前のレベルの経験値
	/// </summary>
	public int minExp{
		get{return _minExp;}
	}


	/// <summary>
	/// ベル
	/// </summary>
	public int bell{
		get{return _bell;}
	}

	/// <summary>
	/// ゴールドベル
	/// </summary>
	public int goldBell{
		get{return _goldBell;}
	}

	/// <summary>
	/// 缶詰
	/// </summary>
	public int can{
		get{return _can;}
		set{_can=value;}
	}

	/// <summary>
	/// 誕生日
	/// </summary>
	/// <value>The the birthday.</value>
	public string birthday{
		get{return _birthday;}
		set{_birthday=value;}
	}

	/// <summary>
	/// 持てるネコの数
	/// </summary>
	public int roomMaxNum{
		get{return _roomMaxNum;}
	}

	/// <summary>
	/// 所有プレゼントの数
	/// </summary>
	public int presentNum{
		get{return _presentNum;}
	}

	/// <summary>
	/// 気になることの数
	/// </summary>
	public int noticeNum{
		get{return _noticeNum;}
	}

	/// <summary>
	/// 任務の数
	/// </summary>
	public int missionItemNum{
		get{return _missionItemNum;}
	}

	/// <summary>
	/// 申請中のフレンドの数
	/// </summary>
	public int friendRequestNum{
		get{return _friendRequestNum;}
	}

	/// <summary>
	/// カメラチュートリアル
	/// </summary>
	public int cameraTutorial{
		get{return _cameraTutorial;}
	}

	/// <summary>
	/// ネコの数
	/// </summary>
	public int catNum{
		get{return _catNum;}
	}

	/// <summary>
	/// ネコの数(最大)
	/// </summary>
	public int catMax{
		get{return _catMax;}
	}

	/// <summary>
	/// かつおぶし
	/// </summary>
	/// <value>The katuobushi.</value>
	public int katuobushi{
		get{return _katuobushi;}
	}

	/// <summary>
	/// 高級かつおぶし
	/// </summary>
	/// <value>The koukyu_katuobushi.</value>
	public int koukyuKatuobushi{
		get{return _koukyuKatuobushi;}
	}

	/// <summary>
	/// 最高級かつおぶし
	/// </summary>
	/// <value>The saikouky_katuobushi.</value>
	public int saikoukyuKatuobushi{
		get{return _saikoukyuKatuobushi;}
	}

	/// <summary>
	/// LVセット
	/// </summary>
	/// <param name="lv">Lv.</param>
	public void setLv(int lv){
		// Only the level changes here. maxExp, minExp and exp keep their old values until init
		// runs again.
		_lv=lv;
	}

    /// <summary>
    /// BELL, BELL_GOLD and CAN return the matching currency, and itemId is ignored for them. ITEM
    /// uses itemId 1, 2 or 3 to pick the plain, high-grade or top-grade katuobushi count. Any other
    /// gift type returns 0.
    /// </summary>
    public int GetHasCount(int itemType, int itemId)
    {
        switch (itemType)
        {
            case (int)GiftData.GiftType.BELL:
                return bell;
            case (int)GiftData.GiftType.BELL_GOLD:
                return goldBell;
            case (int)GiftData.GiftType.CAN:
                return can;
            case (int)GiftData.GiftType.ITEM:
                switch (itemId)
                {
                    case 1:
                        return katuobushi;
                    case 2:
                        return koukyuKatuobushi;
                    case 3:
                        return saikoukyuKatuobushi;
                }
                // An ITEM with an unmatched id, such as 4, leaves the inner switch here and
                // reaches the final return 0.
                break;
        }

        return 0;
    }
}
