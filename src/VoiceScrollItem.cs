using UnityEngine;
using System;

public class VoiceScrollItem : MonoBehaviour
{
    public static VoiceScrollItem CreateVoiceScrollItem( GameObject prefab, CollectionVoiceData voiceData  )
    {
		var gameObject = Instantiate(prefab) as GameObject;
        var voiceSCrollItem = gameObject.GetComponent<VoiceScrollItem>();

        var button = voiceSCrollItem.transform.FindDeepChild("serifButton").GetComponent<OverlayColorButton>();
        var label = voiceSCrollItem.transform.FindDeepChild("serifLabel").GetComponent<UILabel>();

        if( voiceData.IsCollected ){
            
            label.text = voiceData.serif.Replace("\\n", " ");
            button.onClickEvent.AddListener(() =>
                {
                    if( voiceSCrollItem.OnClickEvent != null ){
                        voiceSCrollItem.OnClickEvent(voiceData);
                    }
                });

        }else{
            
            label.text = voiceData.hint;
            label.color *= button.dislableColor;
            label.effectColor *= button.dislableColor;
            button.EnableButton = false;
        }

        return voiceSCrollItem;
    }

    /// <summary>
    /// クリック時に発動
    /// </summary>
    public event Action<CollectionVoiceData> OnClickEvent;

}
