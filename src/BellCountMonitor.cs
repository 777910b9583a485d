/*
 * Binds two child labels to the player's bell and gold bell counts. Each LabelMonitor calls its
 * lambda every frame, so the text follows the current status values.
 */
using UnityEngine;

public class BellCountMonitor : MonoBehaviour
{
    protected void Start()
    {
        var bellMonitor = gameObject.transform.FindChild("bellLabel").GetComponent<LabelMonitor>();
        bellMonitor.OnMonitorText += (() => LoadDataBase<UserData>.Instance.status.bell.ToString());
        
        var goldBellMonitor = gameObject.transform.FindChild("goldBellLabel").GetComponent<LabelMonitor>();
        goldBellMonitor.OnMonitorText += (() => LoadDataBase<UserData>.Instance.status.goldBell.ToString());
    }
}
