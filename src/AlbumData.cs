/*
 * Stores photos as base64 PNG strings in PlayerPrefs under photo_1 to photo_12, a slot counting as
 * free while its string is empty or absent. initAlbum collects the filled slot ids into
 * photoIdList before moving to the album scene, whose screen reads that list and calls LoadPhoto
 * for each id. SavePhotoInEmpty fills the lowest free slot, and SaveLocalStorageInCache decodes
 * one slot into a single shared PNG file that each share overwrites. Results and errors come back
 * through callbacks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// アルバム. 撮った写真を端末(PlayerPrefs)の空いている枠に保存し, シェア用にファイルへ書き出す
/// </summary>
public class AlbumData : LoadDataBase<AlbumData>
{
	//アルバムの枠数
	public const int PHOTO_MAX = 12;

	//保存されている写真の枠ID
	public List<int> photoIdList = new List<int>();

	/// <summary>
	/// シェア用に書き出す写真のパス
	/// </summary>
	public string PHOTO_LOCAL_CACHE_PATH {
		get {
			// Creating the folder on every read means the file write in SaveLocalStorageInCache
			// does not fail on a missing directory.
			Directory.CreateDirectory(Application.persistentDataPath);
			return Path.Combine(Application.persistentDataPath, "photo_cache.png");
		}
	}

	static string photoKey(int photoId)
	{
		return "photo_" + photoId;
	}

	static bool hasPhoto(int photoId)
	{
		return PlayerPrefs.GetString(photoKey(photoId), string.Empty) != string.Empty;
	}

	/// <summary>
	/// アルバム画面へ遷移する
	/// </summary>
	public void initAlbum()
	{
		photoIdList.Clear();
		for (int id = 1; id <= PHOTO_MAX; id++) {
			if (hasPhoto(id)) {
				photoIdList.Add(id);
			}
		}
		SceneBase.moveScene("album");
	}

	/// <summary>
	/// 空いている枠に写真を保存する. 保存した枠IDか, エラーメッセージを返す
	/// </summary>
	public void SavePhotoInEmpty(Sprite photo, Action<int> onSaved, Action<string> onError)
	{
		// Scans from slot 1, so after deleting slot 3 of 1..5 the next photo goes into 3.
		for (int id = 1; id <= PHOTO_MAX; id++) {
			if (!hasPhoto(id)) {
				PlayerPrefs.SetString(photoKey(id), Convert.ToBase64String(photo.texture.EncodeToPNG()));
				// Written to disk at once rather than when the app quits.
				PlayerPrefs.Save();
				onSaved(id);
				return;
			}
		}
		onError("アルバムがいっぱいにゃ！");
	}

	/// <summary>
	/// 保存した写真を読み込む
	/// </summary>
	public Sprite LoadPhoto(int photoId)
	{
		var texture = new Texture2D(1, 1) { name = photoKey(photoId) };
		// LoadImage resizes the 1x1 texture to the decoded image; the sprite's pivot is its
		// bottom-left corner.
		texture.LoadImage(Convert.FromBase64String(PlayerPrefs.GetString(photoKey(photoId))));
		return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
	}

	/// <summary>
	/// 保存した写真をシェア用のファイルへ書き出す. そのパスか, エラーメッセージを返す
	/// </summary>
	public void SaveLocalStorageInCache(int photoId, Action<string> onSaved, Action<string> onError)
	{
		string data = PlayerPrefs.GetString(photoKey(photoId), string.Empty);
		if (data == string.Empty) {
			onError("写真が見つからないにゃ");
			return;
		}
		string path = PHOTO_LOCAL_CACHE_PATH;
		try {
			File.WriteAllBytes(path, Convert.FromBase64String(data));
		} catch (IOException) {
			onError("写真のシェアに失敗したにゃ！");
			return;
		}
		onSaved(path);
	}
}
