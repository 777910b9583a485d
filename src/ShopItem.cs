/*
 * A shop list entry that fills its labels, price icons and background from one shop row, and
 * disables itself once the item is bought. InitItem does not load the icon; Update loads it lazily
 * once the entry is inside its scroll panel, so offscreen entries request nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopItem : SimpleButton
{
	public List<Sprite> backBoardSpriteList = new List<Sprite>();

	public Sprite boughtBackboardSprite;

	private UI2DSprite iconSprite;

	private bool iconLoadStart;

	public ShopDB.DATA_SHOP DataShopItem
	{
		get;
		private set;
	}

	/// <summary>
	/// Instantiates the prefab and initialises it; parenting the result is left to the caller.
	/// </summary>
	public static ShopItem CreateShopScrollItem(GameObject prefab, ShopDB.DATA_SHOP itemData)
	{
		GameObject itemObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
		ShopItem shopItem = itemObject.GetComponent<ShopItem>();
		shopItem.InitItem(itemData);
		return shopItem;
	}

	public void InitItem(ShopDB.DATA_SHOP itemData)
	{
		this.DataShopItem = itemData;
		this.SetBackBoardSprite(itemData);
		GameObject titleLabel = base.transform.FindChild("titleLabel").gameObject;
		titleLabel.GetComponent<UILabel>().text = itemData.category_title;
		titleLabel.SetActive(!itemData.is_bought);
		GameObject sizeLabelObject = base.transform.FindChild("sizeLabel").gameObject;
		UILabel sizeLabel = sizeLabelObject.GetComponent<UILabel>();
		sizeLabelObject.SetActive(!itemData.is_bought);
		// itemSize 1 shows a blue S and 2 an orange L; any other value leaves the label empty.
		if (itemData.itemSize == 1)
		{
			sizeLabel.text = "S";
			sizeLabel.color = new Color(0.30588236f, 0.6156863f, 1f);
		}
		else if (itemData.itemSize == 2)
		{
			sizeLabel.text = "L";
			sizeLabel.color = new Color(1f, 0.44313726f, 0.17254902f);
		}
		else
		{
			sizeLabel.text = string.Empty;
		}
		base.transform.FindChild("itemNameLabel").gameObject.GetComponent<UILabel>().text = itemData.item_name;
		base.transform.FindChild("introduceLabel").gameObject.GetComponent<UILabel>().text = itemData.item_comment;
		GameObject priceLabel = base.transform.FindChild("priceLabel").gameObject;
		GameObject goldPriceLabel = base.transform.FindChild("goldPriceLabel").gameObject;
		GameObject bellIcon = base.transform.FindChild("sprBell").gameObject;
		GameObject goldBellIcon = base.transform.FindChild("sprBellGold").gameObject;
		if (!itemData.is_bought)
		{
			priceLabel.GetComponent<UILabel>().text = itemData.item_price.ToString();
			goldPriceLabel.GetComponent<UILabel>().text = itemData.item_price.ToString();
			// payment_type 2 shows the bell price and 3 the gold bell price; any other value hides
			// both, though their text is still set.
			priceLabel.SetActive(itemData.payment_type == 2);
			bellIcon.SetActive(itemData.payment_type == 2);
			goldPriceLabel.SetActive(itemData.payment_type == 3);
			goldBellIcon.SetActive(itemData.payment_type == 3);
		}
		else
		{
			priceLabel.SetActive(false);
			goldPriceLabel.SetActive(false);
			bellIcon.SetActive(false);
			goldBellIcon.SetActive(false);
		}
		base.transform.FindChild("purchased").gameObject.SetActive(itemData.is_bought);
		this.iconSprite = base.transform.FindChild("item").GetComponent<UI2DSprite>();
		// Clearing the sprite and the flag lets Update start a new icon load for the new data.
		this.iconSprite.sprite2D = null;
		this.iconLoadStart = false;
		// The icon is only switched on here; a value other than 1 leaves its current state.
		if (itemData.otoku_view == 1)
		{
			base.transform.FindChild("otokuIcon").gameObject.SetActive(true);
		}
		base.EnableButton = !itemData.is_bought;
	}

	protected override void Update()
	{
		base.Update();
		if (!this.iconLoadStart && this.iconSprite.sprite2D == null)
		{
			// Needs a UIDragScrollView with its scrollView assigned on this object, as
			// ScrollListView.AddScrollItem provides.
			UIScrollView scrollView = base.gameObject.GetComponent<UIDragScrollView>().scrollView;
			if (scrollView.panel.IsVisible(base.gameObject.transform.position))
			{
				int iconId = this.DataShopItem.item_id;
				if (this.DataShopItem.item_type == (int)RewardTypeConst.REWARD_TYPE_GOLDBELL)
				{
					iconId = Mathf.Min(4, iconId);
				}
				Util.getRewardSprite(delegate(Sprite sp)
				{
					this.iconSprite.nextSprite = sp;
				}, this.DataShopItem.item_type, iconId, "s");
				// Set right after the request so the asynchronous load is not repeated on later
				// frames.
				this.iconLoadStart = true;
			}
		}
	}

	private void SetBackBoardSprite(ShopDB.DATA_SHOP itemData)
	{
		UI2DSprite backGround = base.transform.FindChild("backGround").GetComponent<UI2DSprite>();
		if (itemData.is_bought)
		{
			backGround.nextSprite = this.boughtBackboardSprite;
		}
		else
		{
			// item_type indexes the list from 1, so type 1 uses the first sprite.
			backGround.nextSprite = this.backBoardSpriteList[itemData.item_type - 1];
		}
	}
}
