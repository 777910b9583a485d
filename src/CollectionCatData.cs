/*
 * Holds one entry of the collection list, built by CollectionData from a string-keyed server
 * dictionary.
 */
using System.Collections.Generic;

/// <summary>
/// コレクションねこリスト表示データクラス
/// </summary>
public class CollectionCatData : DATABASE {
  public int catId;
  public string name;
  public bool isNew;
  public string lastCameTime;
  public int loveLv;

  /// <summary>
  /// A cat counts as collected only when last_update_time gave a non-empty string.
  /// </summary>
  public bool IsCollected { get { return !string.IsNullOrEmpty(this.lastCameTime); } }

  public CollectionCatData(object srcObject) {
    var srcDic = (Dictionary<string, object>)srcObject;

    this.catId = toInt(srcDic["cat_id"]);
    this.name = toString(srcDic["cat_name"]);
    this.isNew = toBoolFromInt(srcDic["is_new"]);
    this.lastCameTime = toString(srcDic["last_update_time"]);
    this.loveLv = toInt(srcDic["cat_love_lv"]);
  }
}
