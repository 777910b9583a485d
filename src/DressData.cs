/*
 * Loads the player's dress list from the server into DRESS_DATA records on the shared DressData
 * instance. dressInit shows the loading indicator and sends an "init"/"Dress" request with the
 * UUID. On reply, ParseDressData replaces userDressList before the finished callback runs, which
 * by default moves to the dressList scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;


public class DRESS_DATA : DATABASE
{
	public readonly int dressId;
	public readonly string name;
	public readonly string detailText;

	public DRESS_DATA(object obj)
	{
		var dic = (Dictionary<string, object>)obj;

		dressId = toInt(dic["dress_id"]);
		name = toString(dic["dress_name"]);
		// Turns literal backslash-n pairs in the server text into real line breaks, so "a\\nb"
		// shows as two lines.
		detailText = toString(dic["dress_info"]).Replace("\\n", "\n");
	}
}

public class DressData : LoadDataBase<DressData>
{

    public List<DRESS_DATA> userDressList;

    /// <summary>
    /// Set before the list opens; each scroll item reads it only when clicked, so a later change is
    /// still seen.
    /// </summary>
    public int selectCatId;
    public string selectCatName;

    // 着せ替えリストの初期化
    public void dressInit(VoidCallback loadFinishedCallback = null)
    {
        NowLoading.setVisible(true);
        if (loadFinishedCallback == null) {
            loadFinishedCallback = () =>
            {
                SceneBase.moveScene("dressList");
            };
        }

        Hashtable paramList = new Hashtable() {
        	{ "uniqueID", SceneBase.UUID }
        };

        SceneBase.dbAccessor.loadStart("init", "Dress", paramList, (DBResult result) =>
        {
            ParseDressData(result);

            // イベント直後に画面遷移する
            loadFinishedCallback();
        },true,false);
    }

    void ParseDressData(DBResult res)
    {
        DBResult result = res.getNestResult("result");

        // Replaces the whole list on each load, and the cast requires userDressData to be a
        // List<object>.
        userDressList = ((List<object>)result["userDressData"]).Select(i => new DRESS_DATA(i)).ToList();
    }
}
