// プレイヤー自身のデータ. サーバーの UserData を受け取ってステータスにする
public class UserData : LoadDataBase<UserData> {
	private DBResult _userData;

	public PlayerStatus status { get; private set; }

	/// <summary>
	/// Setting this rebuilds status from the reply, with each missing field defaulting to 0 or
	/// empty. Setting null keeps the previous status.
	/// </summary>
	public DBResult userData {
		get { return _userData; }
		set {
			_userData = value;
			if (value == null) return;
			status = new PlayerStatus(
				value.getValue("user_id", 0), value.getValue("name", string.Empty),
				value.getValue("nade_point", 0), value.getValue("np_left_time", 0),
				value.getValue("lv", 0), value.getValue("max_exp", 0), value.getValue("min_exp", 0), value.getValue("exp", 0),
				value.getValue("bell", 0), value.getValue("gold_bell", 0), value.getValue("fish", 0), value.getValue("can", 0),
				value.getValue("birthday", string.Empty), value.getValue("room_max_num", 0),
				value.getValue("present_num", 0), value.getValue("notice_num", 0), value.getValue("mission_item_num", 0),
				value.getValue("friend_request_num", 0), value.getValue("camera_tutorial", 0),
				value.getValue("cat_num", 0), value.getValue("cat_max", 0),
				value.getValue("katuobushi", 0), value.getValue("koukyu_katuobushi", 0), value.getValue("saikoukyu_katuobushi", 0));
		}
	}
}
