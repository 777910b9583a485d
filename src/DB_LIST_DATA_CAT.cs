/*
 * Builds a read-only cat list entry from a server row, mapping cat_name and cat_rarity onto name
 * and rarity.
 */
using System.Collections.Generic;

/// <summary>
/// 一覧に出すねこ情報
/// </summary>
public class DB_LIST_DATA_CAT : DATABASE
{
	public readonly int cat_id;
	public readonly string name;
	public readonly int rarity;

	public DB_LIST_DATA_CAT(object obj)
	{
		var dic = (Dictionary<string, object>)obj;
		cat_id = toInt(dic["cat_id"]);
		name = toString(dic["cat_name"]);
		rarity = toInt(dic["cat_rarity"]);
	}
}
