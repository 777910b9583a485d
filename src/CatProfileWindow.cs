/*
 * Fills the profile plate's labels from the cat selected in CatDetailData. It then loads icons for
 * up to three played accessories and passes the cat's id and levels to the house-cat toggle
 * button.
 */
using UnityEngine;
using System;

public class CatProfileWindow : MonoBehaviour
{
  // Use this for initialization
	protected virtual void Start()
	{
		var profileWindow = gameObject.transform.FindChild("profilePlate").gameObject;

		var catData  = LoadDataBase<CatDetailData>.Instance.targetCatData;

		//お名前
		profileWindow.transform.FindChild("nameLabel").GetComponent<UILabel>().text = catData.name;
		//キャストさんの名前
		profileWindow.transform.FindChild("castNameLabel").GetComponent<UILabel>().text = catData.castName;
		//性格
		profileWindow.transform.FindChild("personalLabel").GetComponent<UILabel>().text = catData.personal;
		//年齢
		profileWindow.transform.FindChild("ageLabel").GetComponent<UILabel>().text = catData.age.ToString();
		//誕生日
		DateTime dateTime;
		// A birthday string that DateTime cannot parse shows the unknown label instead. A parsed
		// one shows only month and day, so 1990-04-07 becomes 04月07日.
		if(DateTime.TryParse(catData.birthDay, out dateTime))
		{
			profileWindow.transform.FindChild("birthDayLabel").GetComponent<UILabel>().text = dateTime.ToString("MM月dd日");
		}
		else
		{
			profileWindow.transform.FindChild("birthDayLabel").GetComponent<UILabel>().text = "不明";
		}

		//趣味
		profileWindow.transform.FindChild("hobbyLabel").GetComponent<UILabel>().text = catData.hobby;
		//特技
		profileWindow.transform.FindChild("talentLabel").GetComponent<UILabel>().text = catData.talent;
		//好きな物
		profileWindow.transform.FindChild("likeLabel").GetComponent<UILabel>().text = catData.like;
		//苦手な物
		profileWindow.transform.FindChild("hateLabel").GetComponent<UILabel>().text = catData.hate;
		//毛色
		profileWindow.transform.FindChild("colorLabel").GetComponent<UILabel>().text = Util.getCatColorName(catData.color);
		//来店回数
		profileWindow.transform.FindChild("comeTimesLabel").GetComponent<UILabel>().text = catData.comeTimes + " 回";
		
		// There are three fixed icon slots, top1 to top3. Slots beyond the length of
		// playedAccessories keep whatever sprite they had, so two accessories leave top3
		// untouched.
		for (int i = 0; i < 3; i++)
		{
			var accessoryIcon = profileWindow.transform.FindChild("top" + (i + 1) + "_accessoryIcon").GetComponent<UI2DSprite>();
			//accessory_id
			if (i < catData.playedAccessories.Length)
			{
				// accessoryIcon is declared inside the loop, so each asynchronous callback writes
				// to its own slot. The accessory id is read while the call is made, not when it
				// completes.
				Util.getRewardSprite((loadSprite) =>
				 	{
				 		accessoryIcon.nextSprite = loadSprite;
				 	}, (int)RewardTypeConst.REWARD_TYPE_ACCESSORY, catData.playedAccessories[i].accessory_id, "s");
			}
		}

        //家猫
        var toggle = transform.FindChild("buttonHouseCat").GetComponent<ButtonToggleHouseCat>();
        toggle.SetCatStatus(catData.catId, catData.loveLv, catData.houseCatLoveLv);
    }

}
