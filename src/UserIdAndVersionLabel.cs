/*
 * Fills two labels: a fixed version number, and the user ID fetched from the server for this
 * device's UUID.
 */
using System.Collections;

public class UserIdAndVersionLabel : UnityEngine.MonoBehaviour
{
    public UILabel id;
    public UILabel version;

    public void Start()
    {
        this.id.text = "ID ";
        // 112 divided by 100 and formatted with two decimals gives "ver 1.12".
        this.version.text = "ver " + (float.Parse("112") / 100f).ToString("F2");

        LoadUserId();
    }

    private void LoadUserId()
    {
        var post = new Hashtable() {
			{"uniqueID", SceneBase.UUID}
		};
        
        SceneBase.dbAccessor.loadStart("getPlayerCode", "DeviceChange", post, (res) =>
        {
            var resResult = res.getNestResult("result");

            // ユーザーIDがあったら設定する
            if (resResult.getValue("user_id", default(string)) != null)
            {
				// Dots in the returned ID are shown as spaces.
				this.id.text = "ID " + resResult.getValue("user_id", default(string)).Replace(".", " ");
            }
        });
    }
}
