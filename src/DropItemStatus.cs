/// <summary>
/// ドロップアイテム
/// </summary>
public class DropItemStatus{

	private int _itemID;
	private int _itemType;
	private RarityConst _rarity;
	private string _name;

	/// <summary>
	/// Nothing can change after construction, because every property is read-only.
	/// </summary>
	public DropItemStatus(int itemID,int itemType,RarityConst rarity,string name){
		_itemID = itemID;
		_itemType=itemType;
		_rarity = rarity;
		_name = name;
	}

	/// <summary>
	/// itemType is kept as a plain int, unlike rarity, which uses RarityConst.
	/// </summary>
	public int itemType{
		get{return _itemType;}
	}

	/// <summary>
	/// ID
	/// </summary>
	public int itemID{
		get{return _itemID;}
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
	public string name{
		get{return _name;}
	}
}
