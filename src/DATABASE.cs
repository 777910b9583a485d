/*
 * Base class with helpers that turn loosely typed database values into bool, int, float, string
 * and comma-separated arrays. Each helper formats the value with ToString and then parses the
 * text.
 */
using System.Collections.Generic;

/// <summary>
/// 各種データ読み込み用基底クラス
/// </summary>
public class DATABASE {
	//各種データを取得する.
    //bool database
    public bool toBool(object obj) {
        // Only text that reads as true or false (in any case) parses, so a numeric 1 throws here.
        // Use toBoolFromInt for numbers.
        return bool.Parse(obj.ToString());
    }
    public bool toBoolFromInt(object obj)
    {
        // Any nonzero integer, for example "2" or "-1", gives true, and "0" gives false.
        return (int.Parse(obj.ToString()) != 0);
    }
    //int database
    public int toInt(object obj) {
		return int.Parse(obj.ToString());
	}
    //float database
    public float toFloat(object obj)
    {
        return float.Parse(obj.ToString());
    }
    //string database
    public string toString(object obj) {
        return (obj != null) ? obj.ToString() : string.Empty;
	}
    //string database to string[]
    public string[] toStringArray(object obj) {
		return obj.ToString().Split(',');
	}
    //string database to int[]
    public int[] toIntArray(object obj) {
        // Each comma-separated piece is parsed on its own, so "1,2,3" yields {1,2,3}, and an empty
        // piece as in "1,,3" makes int.Parse throw.
        string[] work = obj.ToString().Split(',');
		List<int> retList = new List<int>();
		foreach(string i in work) {
			retList.Add(int.Parse(i));
		}
		return retList.ToArray();
	}
    //string database to float[]
    public float[] toFloatArray(object obj) {
        string[] work = obj.ToString().Split(',');
        List<float> retList = new List<float>();
        foreach (string i in work) {
            retList.Add(float.Parse(i));
        }
        return retList.ToArray();
    }
}
