using UnityEngine;

public class AccessorySortButton : NGUIButtonBase {

	/// <summary>
	/// ソートキー一覧
	/// </summary>
	public enum SORT_KEY
	{
		/// <summary>
		/// 未設定
		/// </summary>
		NONE ,

		/// <summary>
		/// Enum values follow declaration order, so inserting or reordering a key here shifts the
		/// integer value of every key after it.
		/// </summary>
		NOW_SETTING ,

		/// <summary>
		/// 作成した順(降順)
		/// </summary>
		CREATE_DESC ,

		/// <summary>
		/// 作成した順(昇順)
		/// </summary>
		CREATE_ASC ,

		/// <summary>
		/// レアリティ(降順)
		/// </summary>
		RARITY_DESC ,

		/// <summary>
		/// レアリティ(昇順)
		/// </summary>
		RARITY_ASC ,

		/// <summary>
		/// アクセサリID(昇順)
		/// </summary>
		ID_ASC ,

	}

}
