/*
 * Keeps the home init's advertisement data as a DBResult; anything other than a string-to-object
 * dictionary, null included, sets it null.
 */
using System.Collections.Generic;

/// <summary>
/// 広告表示関連情報(ホームのinitで来るUserAdvertisementData)
/// </summary>
public class AdvertisementData : LoadDataBase<AdvertisementData>
{
	public DBResult userAdvertisementData { get; private set; }

	public void UpdateAdvertisementData(object data)
	{
		var dic = data as IDictionary<string, object>;
		userAdvertisementData = (dic != null) ? new DBResult(dic) : null;
	}
}
