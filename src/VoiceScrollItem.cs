/*
 * Creates one voice row. Collected voices show their line and raise OnClickEvent when pressed.
 * Uncollected voices show a hint with dimmed text and a disabled button.
 */
using UnityEngine;
using System;

public class VoiceScrollItem : MonoBehaviour
{
    public static VoiceScrollItem CreateVoiceScrollItem( GameObject prefab, CollectionVoiceData voiceData  )
    {
		var gameObject = Instantiate(prefab) as GameObject;
        var voiceScrollItem = gameObject.GetComponent<VoiceScrollItem>();

        var button = voiceScrollItem.transform.FindDeepChild("serifButton").GetComponent<OverlayColorButton>();
        var label = voiceScrollItem.transform.FindDeepChild("serifLabel").GetComponent<UILabel>();

        if( voiceData.IsCollected ){
            
            // Literal backslash-n sequences become spaces so the line stays on one row.
            label.text = voiceData.serif.Replace("\\n", " ");
            button.onClickEvent.AddListener(() =>
                {
                    // The event is read at click time, so handlers added after creation still run.
                    if( voiceScrollItem.OnClickEvent != null ){
                        voiceScrollItem.OnClickEvent(voiceData);
                    }
                });

        }else{
            
            label.text = voiceData.hint;
            label.color *= button.dislableColor;
            label.effectColor *= button.dislableColor;
            button.EnableButton = false;
        }

        return voiceScrollItem;
    }

    /// <summary>
    /// クリック時に発動
    /// </summary>
    public event Action<CollectionVoiceData> OnClickEvent;

}
