using UnityEngine;

public class PlaceData : DATABASE {

	/// <summary>
	/// 置き場所ID
	/// </summary>
	public int placeId = new int();

	/// <summary>
	/// 設置できるサイズタイプ
	/// </summary>
	public int sizeType = new int();

	/// <summary>
	/// おかずを置く位置を何段目か
	/// </summary>
	public int roomStep;

	/// <summary>
	/// 座標
	/// </summary>
	public Vector3 worldPos = Vector3.zero;

	public PlaceData( object jsonData ) {

		System.Collections.Generic.Dictionary<string,object> i = (System.Collections.Generic.Dictionary<string,object>)jsonData;

		placeId = toInt( i["place_id"] );
		sizeType = toInt( i["size_type"] );
		roomStep = toInt( i["room_step"] );
		worldPos = new Vector3( toFloat( i["pos_x"] ), toFloat( i["pos_y"] ), 0 );

	}
}
