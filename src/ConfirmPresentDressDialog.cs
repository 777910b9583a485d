using UnityEngine;

// 衣装を猫にプレゼントするかの確認. 「はい」で着せ替え画面へ,「いいえ」で閉じる
public class ConfirmPresentDressDialog : MonoBehaviour {
	public GameObject tutorialPrefab;

	public static ConfirmPresentDressDialog InstantiateConfirmDialog(GameObject prefab, int dressId, int catId, string catName) {
		GameObject dialogObject = Instantiate(prefab) as GameObject;
		ConfirmPresentDressDialog dialog = dialogObject.GetComponent<ConfirmPresentDressDialog>();

		DRESS_DATA dress = LoadDataBase<DressData>.Instance.userDressList.Find(d => d.dressId == dressId);
		// An id missing from userDressList shows an empty name instead of failing.
		string dressName = (dress != null) ? dress.name : string.Empty;
		dialog.transform.FindDeepChild("messageLabel").GetComponent<UILabel>().text = catName + "に\n「" + dressName + "」を\nプレゼントするにゃ？";

		UI2DSprite icon = dialog.transform.FindDeepChild("icon").GetComponent<UI2DSprite>();
		Util.getDressSprite(dressId, (loadSprite) => {
			icon.nextSprite = loadSprite;
		}, "s");

		dialog.transform.FindDeepChild("buttonYes").GetComponent<SimpleButton>().onClickEvent.AddListener(() => {
			// The dialog is destroyed before dressUpInit switches to the dress-up screen.
			Destroy(dialogObject);
			LoadDataBase<DressUpData>.Instance.dressUpInit(catId, dressId);
		});
		dialog.transform.FindDeepChild("buttonNo").GetComponent<SimpleButton>().onClickEvent.AddListener(() => {
			Destroy(dialogObject);
		});

		// The tutorial step is laid over this dialog only while USE_DRESS_CONFIRM is still open.
		if (Tutorial.getEnable(TutorialState.USE_DRESS_CONFIRM)) {
			Tutorial.Instantiate(dialog.tutorialPrefab, TutorialState.USE_DRESS_CONFIRM, null);
		}
		return dialog;
	}
}
