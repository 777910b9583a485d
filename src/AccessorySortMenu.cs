/*
 * Pairs a user accessory's ids and rarity with its scene object as one sort entry, and provides a
 * sort menu that spawns from a prefab under a given parent. Each handler stores its chosen key in
 * the static m_SortType, which every menu instance shares, then calls exeFinish. exeFinish runs
 * the stored callback first, so the callback can read the new key, and then destroys the menu.
 */
using UnityEngine;

/// <summary>
///
/// 所持アクセサリのソート
///
/// </summary>
public class AccessorySortData
{
	public int user_accessory_id;		/// ユーザーアクセサリーID
	public int accessory_id;			/// アクセサリーID
	public int rarity;					/// レアリティ
	public GameObject game_object;		/// ゲームオブジェクト

	public AccessorySortData( int userAccId , int accId , int rarity , GameObject go )
	{
		this.user_accessory_id = userAccId;
		this.accessory_id = accId;
		this.rarity = rarity;
		this.game_object = go;
	}

}


public class AccessorySortMenu : MonoBehaviour {

	public System.Action m_callbackAction;


	//--------------------------------------------------------------
	//
	// インスタンスを作成する
	//
	//--------------------------------------------------------------
	static public GameObject Instantiate( GameObject prefab , Transform parent , System.Action callback )
	{
		// ソート項目のインスタンス化
		GameObject menuObject = (GameObject)Instantiate( prefab );
		// Reparenting keeps the world transform, so the local position and scale are set
		// afterwards.
		menuObject.transform.parent = parent;
		menuObject.transform.localPosition = new Vector3( 470 , 0 , -5 );
		menuObject.transform.localScale = prefab.transform.localScale;

		AccessorySortMenu sortMenu = menuObject.GetComponent<AccessorySortMenu>();
		// If the prefab has no AccessorySortMenu, the callback is not stored and choosing a key
		// calls nothing.
		if( sortMenu != null ){
			sortMenu.m_callbackAction = callback;
		}

		return menuObject;
	}

	//////////////////////////////////////////////////////////////////
	//
	// ハンドラー
	//
	//////////////////////////////////////////////////////////////////
	// 作成順（降順）にソート
	static public AccessorySortButton.SORT_KEY m_SortType = AccessorySortButton.SORT_KEY.CREATE_DESC ;
	/// <summary>
	/// m_SortType is static, so a choice outlives the destroyed menu and starts as CREATE_DESC.
	/// </summary>
	public void onSortByCreateDesc()
	{
		m_SortType = AccessorySortButton.SORT_KEY.CREATE_DESC;
		this.exeFinish();
	}
	// 作成順（昇順）にソート
	public void onSortByCreateAsc()
	{
		m_SortType = AccessorySortButton.SORT_KEY.CREATE_ASC;
		this.exeFinish();
	}
	// レアリティ（降順）にソート
	public void onSortByRarityDesc()
	{
		m_SortType = AccessorySortButton.SORT_KEY.RARITY_DESC;
		this.exeFinish();
	}

	// レアリティ（昇順）にソート
	public void onSortByRarityAsc()
	{
		m_SortType = AccessorySortButton.SORT_KEY.RARITY_ASC;
		this.exeFinish();
	}


	// アクセサリID（昇順）にソート
	public void onSortByAccessoryId()
	{
		m_SortType = AccessorySortButton.SORT_KEY.ID_ASC;
		this.exeFinish();
	}

	// ソートを呼び出す
	public void exeFinish()
	{
		// With no callback, the key still changes and the menu still closes.
		if( this.m_callbackAction != null )
		{
			this.m_callbackAction() ;
		}
		// Runs after the callback, so the menu is gone once a sort is chosen.
		Destroy(this.gameObject);
	}

}
