/*
 * Result window for a named cat. On Start it attaches under parentGameObject, or under the object
 * named Panel when none is set. It resets the scale and loads the cat's "s" reward sprite
 * asynchronously into catImage. Close reports the shown name through OnYesName when that is set,
 * else calls OnYes.
 */
using UnityEngine;

public class UserCatNameInputResultWindow : MonoBehaviour
{
	/// <summary>
	/// 猫Id.
	/// </summary>
	private int catId = 1;
	public int CatId
	{
		set
		{
			this.catId = value;
		}
	}

	public UILabel userCatName;
	public string UserCatName
	{
		set
		{
			this.userCatName.text = value;
		}
	}
	public UI2DSprite catImage;


	public System.Action OnYes = delegate { };
	public System.Action<string> OnYesName;
	public GameObject parentGameObject;
	
	private void Start()
	{
		
		if (parentGameObject == null)
		{
			this.transform.parent = GameObject.Find( "Panel" ).transform;
		}
		else
		{
			this.transform.parent = parentGameObject.transform;
		}
		
		this.transform.localScale = Vector3.one;
		
		Util.getRewardSprite (
			(Sprite sp) => {
				this.catImage.sprite2D = sp;
		},
		(int)RewardTypeConst.REWARD_TYPE_CAT,
		this.catId,
		"s");
	}
	
	public void Close()
	{
		if (this.OnYesName != null)
		{
			this.OnYesName(this.userCatName.text);
		}
		else
		{
			this.OnYes();
		}
	}
}
