/*
 * Drives a label from callbacks every frame. OnSingleDisplay sets the text once and is then
 * cleared, while OnMonitorText is called every frame. When both are set in the same frame, the
 * monitor text wins because it is assigned second.
 */
using UnityEngine;
using System;

public class LabelMonitor : MonoBehaviour
{
    private UILabel displayLabel;

    public event Func<string> OnSingleDisplay;

    public event Func<string> OnMonitorText;

    // Use this for initialization
    protected void Start()
    {
        displayLabel = gameObject.GetComponent<UILabel>();
    }

    // Update is called once per frame
    protected void Update()
    {
        if( OnSingleDisplay != null )
        {
            string singleDisplayText = OnSingleDisplay();
            displayLabel.text = singleDisplayText;
            OnSingleDisplay = null;
        }

        if( OnMonitorText != null )
        {
            string monitorText = OnMonitorText();
            displayLabel.text = monitorText;
        }
    }

}
