/*
 * Builds the album list from the slot ids that AlbumData.initAlbum gathered, one button per photo,
 * and opens a photo dialog on tap. Sharing first writes the photo to the cache file and then
 * passes that path to the share call. A failure shows its message in the confirm popup instead.
 */
using UnityEngine;

/// <summary>
/// アルバム. 保存した写真(AlbumData.photoIdList)を並べ, 選んだ写真をダイアログで見せてシェアする
/// </summary>
public class AlbumMain : SceneBase
{
	// Editorでの設定項目
	public ScrollListView scrollList;
	public GameObject photoItemPrefab;	//写真(UI2DSprite)のボタン
	public GameObject photoDialog;

	void Start()
	{
		AlbumData albumData = LoadDataBase<AlbumData>.Instance;
		foreach (int photoId in albumData.photoIdList) {
			Sprite photo = albumData.LoadPhoto(photoId);
			GameObject item = Instantiate(photoItemPrefab) as GameObject;
			item.name = "photo" + photoId;
			item.GetComponentInChildren<UI2DSprite>().nextSprite = photo;
			// Each iteration's photoId and photo are captured, so every button opens its own
			// photo.
			item.GetComponent<SimpleButton>().onClickEvent.AddListener(() => openPhoto(photoId, photo));
			scrollList.AddScrollItem(item);
		}
		scrollList.Reload();
	}

	//写真を開く. OKで閉じる, シェアはキャッシュへ書き出してから
	void openPhoto(int photoId, Sprite photo)
	{
		PhotoDialog dialog = PhotoDialog.Popup(photoDialog, photo, "アルバム", string.Empty, PhotoDialog.Type.OK_WITH_SHARE);
		dialog.OnShareEvent += () => LoadDataBase<AlbumData>.Instance.SaveLocalStorageInCache(photoId,
			path => SocialConnector.Share("#りりとも #ねこさば ", "http://app.example", path),
			message => DialogPopup.popup(confirmPopupPrefab, message));
	}
}
