/*
 * Each time the birth scene starts, shows one caught cat, taken from the head of a static queue
 * that clearParam and addParam fill beforehand. A tap runs that entry's callback once. status is
 * cleared before the call, so a second tap does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 誕生演出. カメラで撮れたねこを1匹ずつ出し(名前・レア度・ひとこと), タップで次へ(名前入力)
/// </summary>
public class Birth : MonoBehaviour
{
	//これから出すねこ. 誕生シーンに入るたびに先頭から1匹出す
	private static List<BirthStatus> statusList = new List<BirthStatus>();

	public UILabel nameLabel;
	public UILabel wordsLabel;
	public BirthRarity rarity;
	public SpriteRenderer catSprite;

	private BirthStatus status;

	public static void clearParam()
	{
		statusList.Clear();
	}

	public static void addParam(DropStatus dropStatus, BirthStatus.OnFinish callback)
	{
		statusList.Add(new BirthStatus(ref dropStatus, callback));
	}

	void Start()
	{
		// With an empty queue the labels stay unchanged and taps are ignored, because status stays
		// null.
		if (statusList.Count == 0) {
			return;
		}
		status = statusList[0];
		statusList.RemoveAt(0);

		DropStatus drop = status.dropStatus;
		nameLabel.text = drop.name;
		wordsLabel.text = drop.words;
		rarity.setRarity(drop.rarity);
		Util.getResultCatSprite(drop.catID, (sprite) => { catSprite.sprite = sprite; });
		UtilSound.playVolumeSE(SEConst.SE_CAT_GROW);
	}

	void OnClick()
	{
		if (status == null) {
			return;
		}
		BirthStatus finished = status;
		status = null;
		finished.callback();
	}
}
