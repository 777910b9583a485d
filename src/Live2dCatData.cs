/*
 * Singleton holder for the cat voice list, filled by DressUpData when dress-up data loads.
 */
using System.Collections.Generic;

public class Live2dCatData : LoadDataBase<Live2dCatData> {
    /// <summary>
    /// ねこのボイスデータ
    /// </summary>
    public IList<object> catVoiceData = new List<object>();
}
