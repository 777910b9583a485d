/*
 * Food set at a place, either parsed from a server dictionary or built empty by HomeData as a
 * placeholder.
 */
using UnityEngine;

public class PutFoodData : DATABASE {
	/// <summary>
	/// 場所ID
	/// </summary>
	public int placeId;

	/// <summary>
	/// 食べ物ID
	/// </summary>
	public int itemId;

	/// <summary>
	/// 食べ物の名前
	/// </summary>
	public string itemName;

	/// <summary>
	/// 現在の個数
	/// </summary>
	public int foodAmount;

	/// <summary>
	/// 最大個数
	/// </summary>
	public int foodMaxAmount = int.MaxValue;

	public PutFoodData () {
	}

    /// <summary>
    /// The fill fraction, clamped to 0..1. For example, 3 of 4 gives 0.75, while the default
    /// maximum of int.MaxValue keeps unset food near 0.
    /// </summary>
    public float foodRate { get { return Mathf.Clamp01((float)foodAmount / (float)foodMaxAmount); } }

	public PutFoodData( object obj ) {
		System.Collections.Generic.Dictionary<string,object> data = (System.Collections.Generic.Dictionary<string,object>)obj;
		placeId		= toInt( data["place_id"] );
		itemId		= toInt( data["item_id"] );
		itemName	= toString( data["item_name"] );
		foodAmount	= toInt( data["food_amount"] );
		foodMaxAmount = toInt( data["food_max_amount"] );
	}
}
