/*
 * Keeps the current user's list of house cats and refreshes it through three HouseCat requests:
 * init, regist and delete. Init stores the list and moves to the houseCat scene. Regist and Delete
 * hide the loading overlay, replace the list with the one in the reply, and pass the success flag
 * and message to the caller. HomeData reads and writes this same list through its houseCatData
 * property.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HouseCatData : LoadDataBase<HouseCatData>
{
    public List<object> houseCatData = new List<object>();

        public void Init()
        {
        NowLoading.setVisible( true );

        var param = new Hashtable();
        param.Add( "uniqueID", SceneBase.UUID );

        SceneBase.dbAccessor.loadStart( "init", "HouseCat", param, ( result ) => {
            // The list is stored before the scene change, so the houseCat scene reads the fresh
            // data.
            houseCatData = (List<object>)result.getNestResult("result")["UserHouseCatData"];
            SceneBase.moveScene("houseCat");
        } );
    }

    /// <summary>
    /// ねこちゃんを召喚するでございます
    /// </summary>
    public void Regist( int catId, System.Action<bool, bool, string> resultCallBack)
    {
        NowLoading.setVisible( true );

        var param = new Hashtable();
        param.Add("uniqueID", SceneBase.UUID);
        param.Add("cat_id", catId);
        
        SceneBase.dbAccessor.loadStart( "regist", "HouseCat", param, ( res ) =>
        {
            NowLoading.setVisible(false);
            
            var resultHash = res.getNestResult("result");
            var success     = resultHash.getValue("success", default(bool));
            // Literal backslash-n sequences in the server message become real line breaks.
            var message     = resultHash.getValue("message", default(string)).Replace("\\n", "\n");
            var isConfirm   = resultHash.getValue("is_confirm", default(bool));
            
            // The list is replaced before the callback runs, so the caller already sees the
            // updated house cats.
            houseCatData    = (List<object>)resultHash["UserHouseCatData"];
            resultCallBack.Invoke( success, isConfirm, message );
        });
    }
    
    /// <summary>
    /// ねこちゃんの召喚を解除するでございます。
    /// </summary>
    public void Delete( int catId, System.Action<bool, string> resultCallBack)
    {
        NowLoading.setVisible( true );

        var param = new Hashtable();
        param.Add("uniqueID", SceneBase.UUID);
        param.Add("cat_id", catId);
        
        SceneBase.dbAccessor.loadStart( "delete", "HouseCat", param, ( res ) =>
        {
            NowLoading.setVisible(false);
            
            var resultHash = res.getNestResult("result");
            var success     = resultHash.getValue("success", default(bool));
            // Same newline conversion as in Regist.
            var message     = resultHash.getValue("message", default(string)).Replace("\\n", "\n");

            houseCatData = (List<object>)resultHash["UserHouseCatData"];
            resultCallBack.Invoke( success, message );
        });
    }
    
}
