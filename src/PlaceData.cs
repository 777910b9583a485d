/*
 * A spot where items can be placed, parsed from one server dictionary into an id, an accepted size
 * type, a step and a position.
 */
using UnityEngine;

public class PlaceData : DATABASE {

	/// <summary>
	/// 置き場所ID
	/// </summary>
	public int placeId;

	/// <summary>
	/// 設置できるサイズタイプ
	/// </summary>
	public int sizeType;

	/// <summary>
	/// おかずを置く位置を何段目か
	/// </summary>
	public int roomStep;

	/// <summary>
	/// 座標
	/// </summary>
	public Vector3 worldPos = Vector3.zero;

	public PlaceData( object jsonData ) {

		// The cast needs a Dictionary of string to object; any other type throws.
		System.Collections.Generic.Dictionary<string,object> data = (System.Collections.Generic.Dictionary<string,object>)jsonData;

		placeId = toInt( data["place_id"] );
		sizeType = toInt( data["size_type"] );
		roomStep = toInt( data["room_step"] );
		// The server sends only x and y, so z is always 0.
		worldPos = new Vector3( toFloat( data["pos_x"] ), toFloat( data["pos_y"] ), 0 );

	}
}
