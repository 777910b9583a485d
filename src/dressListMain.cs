/*
 * On Awake, runs any handlers set on onAwakeEvent in the inspector, spawns a return button whose
 * click runs the home data initialisation, and starts the home BGM.
 */
using UnityEngine;

public class dressListMain : SceneBase {
    // 画面読み込み時に処理をここにかく
    public UnityEngine.Events.UnityEvent onAwakeEvent;

    // ホーム画面戻るボタンprefab
    public GameObject buttonReturnPrefab;

    protected override void Awake()
    {
        base.Awake();

		// The count covers only persistent listeners.
		if (onAwakeEvent.GetPersistentEventCount() > 0)
		{
			onAwakeEvent.Invoke();
		}

        GameObject retButtonObj = Instantiate(buttonReturnPrefab) as GameObject;
        SimpleButton returnButton = retButtonObj.GetComponentInChildren<SimpleButton>();
        returnButton.onClickEvent.AddListener(() =>
        {
            // ホーム初期化処理
            LoadDataBase<HomeData>.Instance.homeInit();
        });

        UtilSound.playVolumeBGM(BGMConst.BGM_HOME);
    }
}
