/*
 * Wraps the voice category pager. It forwards voice play requests from the inner list, moves
 * between categories with NextViewItem, and shows the name of the centered category each frame.
 * Category order comes from the distinct categories of the cat's voice list, computed the same way
 * the inner list orders its pages.
 */
using UnityEngine;
using System;
using System.Linq;

public class CatVoiceListWindow : MonoBehaviour
{

    /// <summary>
    /// ボイスを再生する時に呼ばれます
    /// </summary>
    public event Action<CollectionVoiceData> OnPlayVoiceEvent;

    private UICenterOnChild centerOnChild;

    private VoiceScrollListView categoryListView;

    private UILabel voiceCategoryNameLabel;

    // Use this for initialization
    protected virtual void Start()
    {
        categoryListView = transform.FindChild("scrollItemView").GetComponent<VoiceScrollListView>();
        // Re-raises the inner list's event so outside code can subscribe here; with no subscriber,
        // the request is dropped.
        categoryListView.OnPlayVoiceEvent += (voiceData) =>
        {
            if( OnPlayVoiceEvent != null ){

                OnPlayVoiceEvent(voiceData);
            }
        };
        centerOnChild = categoryListView.transform.FindChild("dragFrame").GetComponent<UICenterOnChild>();
        voiceCategoryNameLabel = this.transform.FindDeepChild("categoryNameLabel").GetComponent<UILabel>();
    }

    /// <summary>
    /// アイテムを加算します
    /// </summary>
    /// <param name="addVal">加算する値</param>
    public void NextViewItem(int addVal)
    {
        var currentCategory = centerOnChild.centeredObject.GetComponent<VoiceCategoryScrollListView>().VoiceCategory;
		var uniqueCategoryIdList = LoadDataBase<CatDetailData>.Instance.targetCatData.voiceList
			.Select(i=>i.category).Distinct().ToList();
        var currentIndex = uniqueCategoryIdList.IndexOf(currentCategory);
        // Wraps around in both directions: with 4 categories, index 0 and addVal -1 give (0+4-1)%4
        // = 3. A category missing from the list gives index -1, so addVal +1 lands on 0.
        var nextIndex = ( currentIndex + uniqueCategoryIdList.Count + addVal ) % uniqueCategoryIdList.Count;
        // First throws if no page carries the target category.
        var item = categoryListView.GetScrollItems().Where(i=>i.GetComponent<VoiceCategoryScrollListView>().VoiceCategory == uniqueCategoryIdList[nextIndex]).First();
        centerOnChild.CenterOn(item.transform);
	}

    protected virtual void Update()
    {
        var current = centerOnChild.centeredObject;

        // When nothing is centered, the label keeps its previous text.
        if( current != null ){

            var category = current.GetComponent<VoiceCategoryScrollListView>().VoiceCategory;
            voiceCategoryNameLabel.text = getVoiceCategoryName(category);
        }
    }

	/// <summary>
	/// ボイスのカテゴリ名を取得する
	/// </summary>
	/// <returns>カテゴリ名</returns>
	/// <param name="categoryId">Category id.</param>
	private static string getVoiceCategoryName(int categoryId){
		
		// Ids 1 to 6 have names; any other id, including 0 or negatives, gets the fallback name.
		if (categoryId == 1) {
			return "あいさつ";
		}else if(categoryId == 2){
			return "いしょう";
		}else if(categoryId == 3){
			return "なつき(初級)";
		}else if(categoryId == 4){
			return "なつき(中級)";
		}else if(categoryId == 5){
			return "なつき(上級)";
		}else if(categoryId == 6){
			return "なつき(超上級)";
		}else {
			return "その他";
		}
	}
}
