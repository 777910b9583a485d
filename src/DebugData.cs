/*
 * Asks the server's Debug endpoint to insert a random cat for the current user, showing the
 * loading overlay while waiting and logging the returned cat name.
 */
using System.Collections;
using UnityEngine;

public class DebugData : LoadDataBase<DebugData> {
	public void InsertRandomCat() {

		NowLoading.setVisible(true);

		var param = new Hashtable();

		param.Add("uniqueID", SceneBase.UUID);

		SceneBase.dbAccessor.loadStart("insertRandomCat", "Debug", param, (res) => {

			NowLoading.setVisible(false);

			var resultHash = res.getNestResult("result");
			var cat_name = resultHash.getValue("cat_name", default(string));

			Debug.Log(cat_name);
		});
	}
}
