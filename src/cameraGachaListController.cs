/*
 * Scrollable cat list for the camera gacha, built on a fixed pool of row objects that are moved
 * and refilled as the list scrolls. Instantinate creates the prefab and stores color, rank and
 * filter flags right away, before Start runs init. init asks CameraGachaListData to load the list
 * and builds the pool when it finishes. Every frame, the scroll panel's clip offset decides which
 * rows the pool shows. Items fetch their cat sprites through getItemImage, which caches them in
 * _itemImageList.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Cache entry for one cat sprite; fLoad true means its load is still running.
/// </summary>
public class CAMERA_GACHA_IMAGE_DATA
{
	public int	 		cat_id;
	public Sprite 		image;
	public bool			fLoad;

public CAMERA_GACHA_IMAGE_DATA(int id, Sprite img = null, bool loadFlag = false){
		cat_id = id;
		image = img;
		fLoad = loadFlag;
	}
}

public class cameraGachaListController : SingletonSceneLocalObject<cameraGachaListController> 
{
	public GameObject				itemDataPrefab;
	public GameObject				parentObj;
	public GameObject				m_TitleObj;
	public UIScrollView 			scrollView;

	private UIPanel					_scrollPanel;
	private List<GameObject>		_itemDataObj = new List<GameObject>();
	/// <summary>
	/// Number of row objects created, whatever the list length.
	/// </summary>
	private int						_poolObjMax = 20;
	private List<CAMERA_GACHA_IMAGE_DATA>		_itemImageList = new List<CAMERA_GACHA_IMAGE_DATA>();
	private int						_cameraColor;
	private int						_cameraRank;
	private bool					_onlySR;
	private bool					_freeTime;

	public static void Instantinate(GameObject prefab,int color,int rank,bool fOnlySR = false,bool freeTime = false)
	{
		GameObject	listObj;
		cameraGachaListController		listDialog;
		
		listObj = (GameObject)GameObject.Instantiate( prefab );
		if(listObj!=null)
		{
			listDialog = listObj.GetComponent<cameraGachaListController>();
			if(listDialog!=null)
			{
				listDialog._cameraColor = color;
				listDialog._cameraRank = rank;
				listDialog._onlySR = fOnlySR;
				listDialog._freeTime = freeTime;
			}
		}
	}

	//起動時の処理
	void Awake()
	{
		// singleton に対する処理
		this.InstanceCheckOnAwake();
	}
	
	// Use this for initialization
	void Start()
	{
		init();
	}

	public void init()
	{

		// Reparenting can change localPosition, so the prefab's position is saved and restored.
		Vector3 pos = this.transform.localPosition;

		this.transform.parent = GameObject.Find( "Panel" ).transform;
		this.transform.localScale = Vector3.one;
		this.transform.localPosition = pos;

		// The pool is built and first laid out only in the completion callback, once the list data
		// is loaded.
		LoadDataBase<CameraGachaListData>.Instance.initCameraGachaList(_cameraColor,_cameraRank,() =>
																							{
																								createItemObjList();
																								this.localRefresh(Vector3.zero);
																							},_onlySR,_freeTime);

		if (this.scrollView != null)
		{
			this._scrollPanel = this.scrollView.gameObject.GetComponent<UIPanel>();
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if (this._scrollPanel != null)
		{
			this.localRefresh((Vector3)this._scrollPanel.clipOffset);
		}
	}
	
	
	/// <summary>
	/// Maps the scroll offset to a first row and lays the pool out from there. With 30 rows, offset
	/// y -650 gives posY 250 and first row 2, and 30-2 is not below 20, so rows 2 to 21 show.
	/// Offset y -3900 gives posY 3500 and row 28. Since 30-28 is below 20, posY is clamped to
	/// (30-20)*125 = 1250, showing rows 10 to 29.
	/// </summary>
	private Vector3 localRefresh(Vector3 scrOffset)
	{
		
		Vector3 position = Vector3.zero;
		int total = LoadDataBase<CameraGachaListData>.Instance.count;
		int idx = 0;
		
		float oneSpaceHeight = 125.0f;
		
		float posY = -(scrOffset.y + 400);
		// Offsets above the start clamp to the first row.
		if (posY < 0)
		{
			posY = 0;
		}
		
		idx = (int)(posY / oneSpaceHeight);
		if( (total - idx) < this._poolObjMax )
		{
			posY = (total - this._poolObjMax) * oneSpaceHeight;
			
			// With fewer rows than the pool this gives row 0, and the extra objects are hidden in
			// the loop below.
			if (posY < 0)
			{
				posY = 0;
			}
		}
		
		
		foreach( GameObject itemObj in this._itemDataObj )
		{
			idx = (int)(posY / oneSpaceHeight);
			// Pool objects past the last row are hidden.
			if( idx >= total )
			{
				itemObj.SetActive( false );
			}
			else
			{
				// Rows go downward, 125 units apart.
				itemObj.transform.localPosition = new Vector3( 0.0f, -(idx * oneSpaceHeight), 0.0f );
				cameraGachaListItem item  = itemObj.GetComponent<cameraGachaListItem>();
				if( item != null )
				{
					item.setData( idx );
				}
				itemObj.SetActive( true );
			}
			
			
			posY += oneSpaceHeight;
		}
		
		return position;
	}

	
	void createItemObjList()
	{
		if( itemDataPrefab == null )
		{
			return;
		}
		
		// Any earlier pool is destroyed first, so a repeated load does not stack objects.
		destroyItemObj();
		
		for( int i = 0 ; i < _poolObjMax ; i++ )
		{
			GameObject	itemObj;
			
			itemObj = (GameObject)Instantiate( itemDataPrefab );
			itemObj.transform.parent = parentObj.transform;
			itemObj.transform.localPosition = Vector3.zero;
			itemObj.transform.localScale = Vector3.one;
			
			_itemDataObj.Add( itemObj );
		}
	}
	
	public void destroyItemObj()
	{
		foreach( GameObject itemObj in _itemDataObj )
		{
			if( itemObj != null )
			{
				DestroyObject( itemObj );
			}
		}
		
		_itemDataObj.Clear();
	}

	public void closeList()
	{
		destroyItemObj();
		GameObject.Destroy(this.gameObject);
	}

	/// <summary>
	/// Returns the cached sprite when it is ready, otherwise null. A pending id returns null, and
	/// while any load is pending no new load starts, so sprites load one at a time. Items pick them
	/// up on a later per-frame refresh.
	/// </summary>
	public Sprite getItemImage(int imageId){
		foreach(CAMERA_GACHA_IMAGE_DATA v in _itemImageList)
		{
			if( v.cat_id == imageId )
			{
				if(v.fLoad == true){
					return null;
				}
				return v.image;
			}
		}	
		foreach(CAMERA_GACHA_IMAGE_DATA v in _itemImageList)
		{
			if( v.fLoad == true )
			{
				return null;
			}
		}	
		
		// A placeholder marks this id as loading before the asynchronous request starts.
		_itemImageList.Add(new CAMERA_GACHA_IMAGE_DATA(imageId,null,true));
			
		Util.getRewardSprite(sprite=>{
				// The finished sprite is matched by the cat id read back from its texture, not by
				// imageId. If no entry matches, a new one is added under imageId.
				int	result_cat_id = Util.getIdFromResultCatSprite(sprite.texture);
				bool	fAdd = false;
				foreach(CAMERA_GACHA_IMAGE_DATA v in _itemImageList){
					if(v.cat_id == result_cat_id){
						v.image = sprite;
						v.fLoad = false;
						fAdd = true;
						break;
					}
		}
		if(fAdd == false){
			_itemImageList.Add(new CAMERA_GACHA_IMAGE_DATA(imageId,sprite));
		}
		},(int)RewardTypeConst.REWARD_TYPE_CAT,
		imageId,"s");
		return null;		
	}

	/*! ウィンドウ内にあるかを判断する
	 @return Bool 
	*/ 
	public bool IsInsideWindow( Vector3 pos)
	{
		// Tests pos against the clip width to the right of offset.x and the clip height below
		// offset.y, with the vertical band shifted by 80. _scrollPanel must have been found in
		// init.
		Vector4	v = _scrollPanel.baseClipRegion;
		Vector2 offset = _scrollPanel.clipOffset;
		float	w;
		
		w = v.z;

		if(pos.x < offset.x)
		{
			return false;
		}
		if(pos.x > (offset.x+w))
		{
			return false;
		}
		
		float 	h = v.w;
		if(pos.y > (offset.y+80))
		{
			return false;
		}
		if(pos.y < (offset.y-h+80))
		{
			return false;
		}
		return true;
	}
}
