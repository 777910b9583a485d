/*
 * Home background made of three part ids, read from keys part_bg_1 to part_bg_3 of a server
 * dictionary.
 */
using System.Collections.Generic;

public class UserHomeBgData : DATABASE
{
    /// <summary>
    /// パーツの種類
    /// </summary>
    public int[] partsIds;

    public const int PART_TYPE_MAX = 3;

    public UserHomeBgData(object jsonData)
    {
        var placedParms = (System.Collections.Generic.Dictionary<string, object>)jsonData;
        partsIds = new int[PART_TYPE_MAX];

        for (var partType = 0; partType < PART_TYPE_MAX; partType++)
        {
            partsIds[partType] = toInt(placedParms["part_bg_" + (partType + 1)]);
        }
    }

    /// <summary>
    /// Joins the part ids, each padded to three digits. For example, parts 1, 12 and 3 give
    /// "001012003", which HomeData uses to load the background sprite.
    /// </summary>
    public string BgSpriteId
    {
        get {
            return
                partsIds[0].ToString("000") +
                partsIds[1].ToString("000") +
                partsIds[2].ToString("000");
        }
    }

}
