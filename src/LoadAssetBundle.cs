using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;

// AssetBundleの読み込み. バンドルは種類ごとに1つ, キャッシュ(LoadFromCacheOrDownload)から読む
public class LoadAssetBundle : MonoBehaviour {
	public enum AssetBundleType {
		// タイトルで先に落としておくもの(バージョンあり)
		ASSETBUNDLE_SPRITE,
		ASSETBUNDLE_ACCESSORY_PACK,
		ASSETBUNDLE_VER1_VOICE,
		ASSETBUNDLE_VER2_VOICE,
		ASSETBUNDLE_VER3_VOICE,
		ASSETBUNDLE_VER1_CAT,
		ASSETBUNDLE_VER2_CAT,
		ASSETBUNDLE_VER3_CAT,
		// 必要な時に読むもの
		ASSETBUNDLE_ACCESSORY,
		ASSETBUNDLE_ACCESSORY_ICON,
		ASSETBUNDLE_LIVE2D_PACK,
		ASSETBUNDLE_HOME_BG,
		ASSETBUNDLE_DRESS_ICON,
		ASSETBUNDLE_MAX_NUM,
		// ネコ画像のバンドル(+ バージョン-1)
		ASSETBUNDLE_CAT_01 = ASSETBUNDLE_VER1_CAT,
	}

	// 読み込み中のバンドルの進み具合(0～100)
	public int loadCnt;

	/// <summary>
	/// Sized by MAX_NUM, so every value before it, including the alias, is a valid index.
	/// </summary>
	private AssetBundle[] bundles = new AssetBundle[(int)AssetBundleType.ASSETBUNDLE_MAX_NUM];
	private bool[] loading = new bool[(int)AssetBundleType.ASSETBUNDLE_MAX_NUM];

	// ネコIDの入っているバンドルのバージョン(1～3)
	public static int getVerByCatID(int catID) {
		if (catID <= Environment.VER1_BUNDLE_CAT_ID) return 1;
		if (catID <= Environment.VER2_BUNDLE_CAT_ID) return 2;
		return 3;
	}

	// 読み込んだバンドルを残す. nameが空ならバンドルそのものを返す
	public void loadAsset(AssetBundleType type, string name, Action<Object> func, bool isTexture = false) {
		StartCoroutine(load(type, name, isTexture ? typeof(Texture2D) : typeof(Object), true, func));
	}

	// 読んだらバンドルを解放する(大きいもの用)
	public void loadAssetNoCache(AssetBundleType type, string name, Action<Object> func, bool isTexture = false) {
		StartCoroutine(load(type, name, isTexture ? typeof(Texture2D) : typeof(Object), false, func));
	}

	public void loadAsset(AssetBundleType type, string name, Type assetType, bool cache, Action<Object> func) {
		StartCoroutine(load(type, name, assetType, cache, func));
	}

	public void unload(int index) {
		if (bundles[index] != null) {
			bundles[index].Unload(false);
			bundles[index] = null;
		}
	}

	private IEnumerator load(AssetBundleType type, string name, Type assetType, bool cache, Action<Object> func) {
		int index = (int)type;
		// A second request for a bundle already being loaded waits, then uses that result instead
		// of downloading again.
		while (loading[index]) {
			yield return null;
		}
		bool loaded = bundles[index] != null;
		if (!loaded) {
			loading[index] = true;
			var data = new AssetBundleData(type, "bundle_" + index + ".unity3d");
			// The cache key is the URL plus data.version, so a new version downloads again.
			WWW www = WWW.LoadFromCacheOrDownload(Environment.ASSETBUNDLE_URL + data.assetName, data.version);
			while (!www.isDone) {
				// loadCnt is shared by all loads and shows whichever bundle updated it last.
				loadCnt = (int)(www.progress * 100);
				yield return null;
			}
			loadCnt = 100;
			// Cleared before the error check, so waiting loads can go on after a failure.
			loading[index] = false;
			if (!string.IsNullOrEmpty(www.error)) {
				Debug.LogError("AssetBundle load failed. " + data.assetName + " <" + www.error + ">");
				// On failure the slot stays null, so the next request tries again.
				func(null);
				yield break;
			}
			bundles[index] = www.assetBundle;
		}
		Object asset = string.IsNullOrEmpty(name) ? bundles[index] : bundles[index].LoadAsset(name, assetType);
		// Only a bundle this call loaded is released. One that was already kept stays.
		// Unload(false) keeps the assets already taken out of it.
		if (!cache && !loaded) {
			unload(index);
		}
		func(asset);
	}
}
