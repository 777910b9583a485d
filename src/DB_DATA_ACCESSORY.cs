/*
 * Reads one accessory id out of a server row dictionary.
 */
using System.Collections.Generic;

/// <summary>
/// アクセサリ情報
/// </summary>
public class DB_DATA_ACCESSORY : DATABASE
{
	public int accessory_id;

	public DB_DATA_ACCESSORY(object obj)
	{
		var dic = (Dictionary<string, object>)obj;
		accessory_id = toInt(dic["accessory_id"]);
	}
}
