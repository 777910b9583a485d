/*
 * Accessory currently placed in the home. The base class receives the same server dictionary, and
 * this class reads the place id from it.
 */
using System.Collections.Generic;

/// <summary>
/// 設置中のアクセサリ情報
/// </summary>
public class PutAccessoryData : DB_DATA_ACCESSORY
{

    /// <summary>
    /// 場所ID
    /// </summary>
    public int placeId;

    public PutAccessoryData(object obj) : base(obj)
    {
        //設置中アクセサリ
        Dictionary<string, object> data = (Dictionary<string, object>)obj;
        placeId = toInt(data["place_id"]);
    }
}
