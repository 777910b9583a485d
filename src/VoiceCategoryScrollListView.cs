/*
 * One page of the voice list, holding a single voice category. The factory instantiates the prefab
 * and sets the category id, which only this class can change.
 */
using UnityEngine;

public class VoiceCategoryScrollListView : ScrollListView 
{
    public int VoiceCategory
    {
        get;
        private set;
    }

    public static VoiceCategoryScrollListView CreateScrollListView( GameObject prefab, int categoryId)
    {
        var gameObject = Instantiate(prefab) as GameObject;
        var voiceCategoryListView = gameObject.GetComponent<VoiceCategoryScrollListView>();
		voiceCategoryListView.VoiceCategory = categoryId;
        return voiceCategoryListView;
    }
}
