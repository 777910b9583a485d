/*
 * Toggles whether one cat is the house cat. SetCatStatus stores the cat id and calls UpdateView,
 * which sets State and the sprite from whether HouseCatData lists that id. A click either sends a
 * registration request or asks to confirm removal, depending on State. Both paths make server
 * calls through HouseCatData and end by calling UpdateView again, so the button matches the
 * updated list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class ButtonToggleHouseCat : SimpleButton 
{
	public GameObject liliyaAnnounceDialogPrefab;
	public GameObject catIconDialogPrefab;

	/// <summary>
	/// 家猫に使われていない時のスプライト
	/// </summary>
	public Sprite notHouseCatSprite;

	/// <summary>
	/// 家猫に使われている時のスプライト
	/// </summary>
	public Sprite houseCatNowSprite;

    /// <summary>
    /// Cat whose house-cat status this button shows and changes; it stays 0 until SetCatStatus
    /// runs.
    /// </summary>
    private int catId;
    private int loveLv;
	private int houseCatLoveLv;

	/// <summary>
	/// ボタンの状態
	/// </summary>
	public enum ViewToggleState
	{
        SendRegist,
        SendDelete
	}

    /// <summary>
    /// 状態
    /// </summary>
    public ViewToggleState State{ get; private set; }

	/// <summary>
	/// 猫のステータスを設定する
	/// </summary>
    /// <param name="catId_">猫ID</param>
    /// <param name="loveLv_">レベル</param>
    /// <param name="houseCatLoveLv_">家猫登録チェック用のレベル</param>
    public void SetCatStatus(int catId_, int loveLv_, int houseCatLoveLv_)
	{
        catId = catId_;
        loveLv = loveLv_;
		houseCatLoveLv = houseCatLoveLv_;
		UpdateView();
	}

    protected override void Start()
    {
        base.Start();
        
        onClickEvent.AddListener(()=>{

            if( State == ViewToggleState.SendRegist ){
                PopupDialog(ViewToggleState.SendDelete);

            }else if(State == ViewToggleState.SendDelete){
                PopupDialog(ViewToggleState.SendRegist);
            }
        });
	}
    /// <summary>
    /// リクエストを受け付ける
    /// 
    /// サーバから帰ってきたメッセージをダイアログに表示するように
    /// </summary>
    /// <param name="state">ボタンの状態</param>
    public void PopupDialog(ViewToggleState state)
    {
        // The branch follows the current State field: SendRegist sends the registration at once,
        // while SendDelete asks for confirmation first.
        switch( State ){
            case ViewToggleState.SendRegist:
		        LoadDataBase<HouseCatData>.Instance.Regist(catId, (success, isConfirm, message)=>{

			        var liliyaPose = success ?
					        LiliyaAnnounceDialog.LiliyaPose.Happy :
					        LiliyaAnnounceDialog.LiliyaPose.Sad;
			        var dialogType = isConfirm ? DialogPopup.Type.YES_IIE : DialogPopup.Type.OK;

			        // Literal backslash-n sequences in the server message become real line breaks.
			        var dialog = LiliyaAnnounceDialog.Popup(liliyaAnnounceDialogPrefab, "家猫の設定にゃ", message.Replace("\\n", "\n"), 
			                                                dialogType,liliyaPose);
			        // Either answer refreshes the view from HouseCatData, so the sprite and State
			        // match the list once the dialog closes.
			        dialog.OnAgreeEvent += UpdateView;
			        dialog.OnDisagreeEvent += UpdateView;
			        if( isConfirm ){

			            // Only a confirmation dialog reloads HouseCatData on agreement; UpdateView
			            // was subscribed first, so it runs before this Init.
			            dialog.OnAgreeEvent += ()=>{
			                LoadDataBase<HouseCatData>.Instance.Init();
			            };
			        }
		        });
                break;

            case ViewToggleState.SendDelete:

                var confirmDialog = CatIconDialog.Popup(catIconDialogPrefab, catId, "家猫の設定にゃ", "家猫の設定を解除するにゃ？", 
                                                 DialogPopup.Type.IIE_HAI);
                // Removal happens only when the player agrees; declining leaves both the list and
                // the view untouched.
                confirmDialog.OnAgreeEvent += ()=>{
                    DeleteHouseCat();
                };
                break;
        }

    }

	private void UpdateView()
	{
		var sprite = this.transform.GetComponent<UI2DSprite>();
        // Each list entry is a raw dictionary, and wrapping it in DBResult reads its cat_id as an
        // int. Any match makes the cat a house cat; an empty list gives false.
        var isHouseCat = LoadDataBase<HouseCatData>.Instance.houseCatData.Any(i=>{
            var result = new DBResult((IDictionary<string, object>)i, string.Empty, string.Empty, null);
            return result.getValue<int>("cat_id") == catId;
        });

		sprite.nextSprite = isHouseCat ?
            houseCatNowSprite : notHouseCatSprite;

		// State holds the action the next click performs: remove if the cat is already a house
		// cat, register otherwise.
		State = isHouseCat ? ViewToggleState.SendDelete : ViewToggleState.SendRegist;
    }

    private void DeleteHouseCat()
    {
        LoadDataBase<HouseCatData>.Instance.Delete(catId, (success, _message) =>
		{
            // The view refreshes only on success, but the server message is shown in either case.
            if( success ){
                UpdateView();
            }

			var dialog = CatIconDialog.Popup(catIconDialogPrefab, catId, "家猫の設定にゃ", _message, DialogPopup.Type.OK);
        });
    }
}
