/// <summary>
/// カメラガチャ一覧の1項目
/// </summary>
public class CAMERA_GACHA_LIST_ITEM_DATA
{
	public DB_LIST_DATA_CAT cat_data;
}
