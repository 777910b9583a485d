/*
 * Builds the voice list as pages of categories: one VoiceCategoryScrollListView per distinct
 * category of the cat's voices, each filled with that category's voices. Any voice click is
 * forwarded as OnPlayVoiceEvent.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class VoiceScrollListView : ScrollListView
{
	public GameObject categoryScrollViewPrefab;
    public GameObject voiceScrollItemPrefab;

	private List<VoiceCategoryScrollListView> categoryScrollViewList;

    public event Action<CollectionVoiceData> OnPlayVoiceEvent;

    public override void Start()
    {
        //自動アクティブを切る カテゴリを表示する必要が無くなった
        CheckActivateInViews = false;

		categoryScrollViewList = new List<VoiceCategoryScrollListView>();

		// Distinct keeps first-appearance order, which CatVoiceListWindow recomputes the same way
		// to find neighbouring pages.
		var uniqueCategoryIdList = LoadDataBase<CatDetailData>.Instance.targetCatData.voiceList
			.Select(i=>i.category).Distinct().ToArray();

		foreach (var categoryId in uniqueCategoryIdList ) {
			
			var categoryView = VoiceCategoryScrollListView.CreateScrollListView(categoryScrollViewPrefab, categoryId);
            categoryView.CheckActivateInViews = false;

			categoryScrollViewList.Add(categoryView);
			
			//Aドラッグ出来るようにリスト化に登録する
			AddScrollItem(categoryView.gameObject);
			
			var voiceDatas = LoadDataBase<CatDetailData>.Instance.targetCatData.voiceList
				.Where(i => i.category == categoryId).ToList();
			
			foreach (var voiceData in voiceDatas) {
				
				var voiceScrollItem = VoiceScrollItem.CreateVoiceScrollItem(voiceScrollItemPrefab, voiceData);
				categoryView.AddScrollItem(voiceScrollItem.gameObject);

                // Clicks from every row funnel into this one list event.
                voiceScrollItem.OnClickEvent += (voiceData_) =>
                {
                    if( OnPlayVoiceEvent != null ){
                        OnPlayVoiceEvent(voiceData_);
                    }
                };

                //ドラッグ出来るようスクロールアイテムにUIDragScrollViewを追加する
                var colliders = voiceScrollItem.GetComponentsInChildren<Collider>();
                foreach (var itemCollider in colliders) {

                    // Each collider drags this outer view, so dragging a voice row moves between
                    // category pages.
                    var dragScrollView = itemCollider.gameObject.AddComponent<UIDragScrollView>();
                    dragScrollView.scrollView = this.scrollView;
                }
            }

			// Each category reloads after all its items are added; the outer view resets and
			// recenters once every page exists.
			categoryView.Reload();
		}

        this.scrollView.ResetPosition();
        scrollPanel.GetComponent<UICenterOnChild>().Recenter();


    }

}
