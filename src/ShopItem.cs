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

	public static ShopItem CreateShopScrollItem(GameObject prefab, ShopDB.DATA_SHOP itemData)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
		ShopItem component = gameObject.GetComponent<ShopItem>();
		component.InitItem(itemData);
		return component;
	}

	public void InitItem(ShopDB.DATA_SHOP itemData)
	{
		this.DataShopItem = itemData;
		this.SetBackBoardSprite(itemData);
		GameObject gameObject = base.transform.FindChild("titleLabel").gameObject;
		gameObject.GetComponent<UILabel>().text = itemData.category_title;
		gameObject.SetActive(!itemData.is_bought);
		GameObject gameObject2 = base.transform.FindChild("sizeLabel").gameObject;
		UILabel component = gameObject2.GetComponent<UILabel>();
		gameObject2.SetActive(!itemData.is_bought);
		if (itemData.itemSize == 1)
		{
			component.text = "S";
			component.color = new Color(0.30588236f, 0.6156863f, 1f);
		}
		else if (itemData.itemSize == 2)
		{
			component.text = "L";
			component.color = new Color(1f, 0.44313726f, 0.17254902f);
		}
		else
		{
			component.text = string.Empty;
		}
		base.transform.FindChild("itemNameLabel").gameObject.GetComponent<UILabel>().text = itemData.item_name;
		base.transform.FindChild("introduceLabel").gameObject.GetComponent<UILabel>().text = itemData.item_comment;
		GameObject gameObject3 = base.transform.FindChild("priceLabel").gameObject;
		GameObject gameObject4 = base.transform.FindChild("goldPriceLabel").gameObject;
		GameObject gameObject5 = base.transform.FindChild("sprBell").gameObject;
		GameObject gameObject6 = base.transform.FindChild("sprBellGold").gameObject;
		if (!itemData.is_bought)
		{
			gameObject3.GetComponent<UILabel>().text = itemData.item_price.ToString();
			gameObject4.GetComponent<UILabel>().text = itemData.item_price.ToString();
			gameObject3.SetActive(itemData.payment_type == 2);
			gameObject5.SetActive(itemData.payment_type == 2);
			gameObject4.SetActive(itemData.payment_type == 3);
			gameObject6.SetActive(itemData.payment_type == 3);
		}
		else
		{
			gameObject3.SetActive(false);
			gameObject4.SetActive(false);
			gameObject5.SetActive(false);
			gameObject6.SetActive(false);
		}
		base.transform.FindChild("purchased").gameObject.SetActive(itemData.is_bought);
		this.iconSprite = base.transform.FindChild("item").GetComponent<UI2DSprite>();
		this.iconSprite.sprite2D = null;
		this.iconLoadStart = false;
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
			UIScrollView scrollView = base.gameObject.GetComponent<UIDragScrollView>().scrollView;
			if (scrollView.panel.IsVisible(base.gameObject.transform.position))
			{
				int num = this.DataShopItem.item_id;
				if (this.DataShopItem.item_type == 2)
				{
					num = Mathf.Min(4, num);
				}
				Util.getRewardSprite(delegate(Sprite sp)
				{
					this.iconSprite.nextSprite = sp;
				}, this.DataShopItem.item_type, num, "s");
				this.iconLoadStart = true;
			}
		}
	}

	private void SetBackBoardSprite(ShopDB.DATA_SHOP itemData)
	{
		UI2DSprite component = base.transform.FindChild("backGround").GetComponent<UI2DSprite>();
		if (itemData.is_bought)
		{
			component.nextSprite = this.boughtBackboardSprite;
		}
		else
		{
			component.nextSprite = this.backBoardSpriteList[itemData.item_type - 1];
		}
	}
}
