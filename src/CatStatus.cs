using UnityEngine;

/// <summary>
/// ネコステータス
/// </summary>
public class CatStatus{

	private Vector3 _pos;
	private int _catID;
	private int _charaID;
	private int _accessoryID;
	private string _name;
	private int _placeID;
	private int _orderNo;
	private int _animeType;
	private float _pos_x;
	private float _pos_y;
	private bool _isLeft;
	private int _loveLv;
	private int _loveExpNow;
	private int _loveExpMax;
	private int _houseCatLoveLv;

	/// <summary>
	/// Snapshot of one placed cat. Every field except pos is fixed here and has no setter.
	/// </summary>
	public CatStatus(int catID,int charaID,int accessoryID,string name,int placeID,int orderNo,int animeType,
		 float pos_x,float pos_y,int loveLv,int expNow,int expMax,int houseCatLoveLv){
		// pos starts at zero until setPos is called. pos_x and pos_y are stored separately and
		// never feed into it.
		_pos=Vector3.zero;
		_catID=catID;
		_charaID=charaID;
		_accessoryID=accessoryID;
		_name=name;
		_placeID=placeID;
		_orderNo=orderNo;
		_animeType=animeType;
		_pos_x=pos_x;
		_pos_y=pos_y;
		_loveLv=loveLv;
		_loveExpNow=expNow;
		_loveExpMax=expMax;
		_houseCatLoveLv=houseCatLoveLv;

		// Only order slots 1 and 3 are left-facing. Every other value, including 0, negatives and
		// larger numbers, gives false.
		if(orderNo==1||orderNo==3){
			_isLeft=true;
		}else{
			_isLeft=false;
		}
	}

	/// <summary>
	/// 座標を返します
	/// </summary>
	/// <value>The position.</value>
	public Vector3 pos{
		get{return _pos;}
	}

	/// <summary>
	/// ID
	/// </summary>
	public int catID{
		get{return _catID;}
	}

	/// <summary>
	/// ID
	/// </summary>
	public int charaID{
		get{return _charaID;}
	}

	/// <summary>
	/// 装飾品ID
	/// </summary>
	public int accessoryID{
		get{return _accessoryID;}
	}

	/// <summary>
	/// 名前
	/// </summary>
	public string name{
		get{return _name;}
	}

	/// <summary>
	/// placeID
	/// </summary>
	public int placeID{
		get{return _placeID;}
	}

	/// <summary>
	/// orderNo
	/// </summary>
	public int orderNo{
		get{return _orderNo;}
	}

	/// <summary>
	/// animeType
	/// </summary>
	public int animeType{
		get{return _animeType;}
	}

	/// <summary>
	/// posx
	/// </summary>
	public float pos_x{
		get{return _pos_x;}
	}

	/// <summary>
	/// posy
	/// </summary>
	public float pos_y{
		get{return _pos_y;}
	}

	/// <summary>
	/// 左向きですか
	/// </summary>
	public bool isLeft{
		get{return _isLeft;}
	}

	/// <summary>
	/// ネコ好感度Lv
	/// </summary>
	public int loveLv{
		get{return _loveLv;}
	}

	/// <summary>
	/// ネコ好感度経験値
	/// </summary>
	public int loveExpNow{
		get{return _loveExpNow;}
	}

	/// <summary>
	/// ネコ好感度経験値Max
	/// </summary>
	public int loveExpMax{
		get{return _loveExpMax;}
	}

	/// <summary>
	/// 好感度Lv
	/// </summary>
	/// <value>The suki lv.</value>
	public int houseCatLoveLv{
		get{return _houseCatLoveLv;}
	}

	/// <summary>
	/// 座標をセットします
	/// </summary>
	/// <param name="pos">Position.</param>
	public void setPos(Vector3 pos){
		// setPos is the only way pos changes after construction. Vector3 is a struct, so the value
		// is copied in.
		_pos=pos;
	}
}
