/// <summary>
/// ドロップステータス
/// </summary>
public class DropStatus{

	private int _catID;
	private int _charaID;
	private CatColorConst _color;
	private RarityConst _rarity;
	private string _name;
	private string _words;
	private bool _isCameraDrop;
	/// <summary>
	/// Holds the constructor's texNum and sizeType, which are exposed under those names rather than
	/// the field names.
	/// </summary>
	private int _live2DtexNum;
	private int _live2DSizeType;
	private int _dressId;

	/// <summary>
	/// isCameraDrop defaults to false, so only callers for a camera event need to pass it. All
	/// values are fixed once the object is built.
	/// </summary>
	public DropStatus(int catID,int charaID,CatColorConst color,RarityConst rarity,string name,string words,int texNum,int sizeType,int dressId,bool isCameraDrop=false){
		_catID = catID;
		_charaID = charaID;
		_color = color;
		_rarity = rarity;
		_name = name;
		_words = words;
		_isCameraDrop = isCameraDrop;
		_live2DtexNum = texNum;
		_live2DSizeType = sizeType;
		_dressId = dressId;
	}

	/// <summary>
	/// ID
	/// </summary>
	/// <value>The catID.</value>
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
	/// color
	/// </summary>
	/// <value>The color.</value>
	public CatColorConst color{
		get{return _color;}
	}

	/// <summary>
	/// rarity
	/// </summary>
	/// <value>The rarity.</value>
	public RarityConst rarity{
		get{return _rarity;}
	}

	/// <summary>
	/// 名前
	/// </summary>
	/// <value>The name.</value>
	public string name{
		get{return _name;}
	}

	/// <summary>
	/// 吹出しに表示する文章
	/// </summary>
	/// <value>The words.</value>
	public string words{
		get{return _words;}
	}

	/// <summary>
	/// カメライベントでネコが出現する場合true
	/// </summary>
	/// <value>The is camera drop.</value>
	public bool isCameraDrop{
		get{return _isCameraDrop;}
	}

	/// <summary>
	/// Returns the value passed as texNum.
	/// </summary>
	public int texNum{
		get{return _live2DtexNum;}
	}

	public int sizeType{
		get{return _live2DSizeType;}
	}

	/// <summary>
	/// きせかえID
	/// </summary>
	public int dressID{
		get{return _dressId;}
	}
}
