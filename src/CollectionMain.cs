using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


public class CollectionMain : SceneBase
{
    /// <summary>
    /// 起動時に実行させるイベント
    /// </summary>
    public UnityEvent onAwakeEvent;

    /// <summary>
    /// Awake is called when the script instance is being loaded.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        //セットした処理を実行する
        if (onAwakeEvent.GetPersistentEventCount() > 0)
        {
            // Runs only when there are persistent listeners set in the inspector; listeners added
            // only from code are skipped here.
            onAwakeEvent.Invoke();
        }
        UtilSound.playVolumeBGM(BGMConst.BGM_STORY, true);

    }
}
