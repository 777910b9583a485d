// 通信で受け取ったデータを持つクラスの基底. シーンをまたいで1つだけ存在する
public class LoadDataBase<T> where T : LoadDataBase<T>, new() {
	/// <summary>
	/// Created on first access and then kept for the whole process, so the data survives scene
	/// loads.
	/// </summary>
	private static T _instance;

	public static T Instance {
		get {
			if (_instance == null) {
				_instance = new T();
			}
			return _instance;
		}
	}
}
