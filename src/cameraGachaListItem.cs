/*
 * One row of the camera gacha list, reused across rows by the controller's pool. setData loads the
 * cat entry at a list index, shows its name and rarity badge, and requests its icon sprite. Awake
 * finds the name label and the icon by the child names "name" and "catPic" and starts with every
 * rarity badge hidden.
 */
using UnityEngine;
using System;

public class cameraGachaListItem	:	ButtonBase
{
	public CAMERA_GACHA_LIST_ITEM_DATA	m_CameraGachaListItemData;
	public GameObject						m_rarityObj_N;
	public GameObject						m_rarityObj_R;
	public GameObject						m_rarityObj_SR;

	public System.Action					OnPushItem = () => {};

	UILabel					_nameLabel;
	Transform 				_iconObj;


	protected override void Awake()
	{
		base.Awake();
		_nameLabel = gameObject.transform.Find("name").gameObject.GetComponent<UILabel>();
		_iconObj = gameObject.transform.Find("catPic");
		setRarityMark(-1);
	}

	// Update is called once per frame
	protected override void Update () 
	{
		base.Update () ;
	}

	public void pushItem()
	{
		this.OnPushItem();
	}
	
	public void setData(int index)
	{
		// index must lie within catDataList; the controller only passes indices below the data
		// count.
		m_CameraGachaListItemData = LoadDataBase<CameraGachaListData>.Instance.catDataList[index];
		
		setImage(m_CameraGachaListItemData.cat_data.cat_id);
		_nameLabel.text = m_CameraGachaListItemData.cat_data.name;
		setRarityMark(m_CameraGachaListItemData.cat_data.rarity);
	}

	public void setImage(int id)
	{
		// Ids of 0 or below leave the current icon unchanged.
		if(id <= 0)
		{
			return;
		}
		if(_iconObj != null)
		{
			UI2DSprite	sp = _iconObj.gameObject.GetComponent<UI2DSprite>();
			if(sp != null)
			{
				if(id > 0)
				{
					// This may be null while the sprite loads. The controller's per-frame refresh
					// calls setData again, so the icon appears once the sprite is cached.
					sp.sprite2D = SingletonSceneLocalObject<cameraGachaListController>.Instance.getItemImage(id);
				}
				else
				{
					sp.sprite2D = null;
				}
			}
			_iconObj.gameObject.SetActive(true);
		}
	}

	public void setRarityMark(int no)
	{
		m_rarityObj_N.SetActive(false);
		m_rarityObj_R.SetActive(false);
		m_rarityObj_SR.SetActive(false);
		// Values other than N, R or SR, such as the -1 from Awake, leave every badge hidden.
		switch (no)
		{
			case (int)RarityConst.RARITY_N:
				m_rarityObj_N.SetActive(true);
				break;
			case (int)RarityConst.RARITY_R:
				m_rarityObj_R.SetActive(true);
				break;
			case (int)RarityConst.RARITY_SR:
				m_rarityObj_SR.SetActive(true);
				break;
		}
	}
}
