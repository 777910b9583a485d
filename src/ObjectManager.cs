/*
 * Lazily created singleton cache of asset bundle objects, keyed by the path dirName/objName. The
 * first request for a path starts a load and calls back when it arrives. Later requests get the
 * cached object immediately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

// AssetBundle内のオブジェクト(Live2Dのテクスチャ・moc・モーション)を読み込んで持っておく
public class ObjectManager
{
    private static ObjectManager _objectManager = null;
    public static ObjectManager GetInstance()
    {
        if (_objectManager == null)
        {
            _objectManager = new ObjectManager();
        }
        return _objectManager;
    }

    Dictionary<string, Object> _objectList = new Dictionary<string, Object>();

    // dirName/objName を読む. moc・mtn はバイナリ(TextAsset), それ以外はテクスチャ
    public void RegisterNoCache(LoadAssetBundle.AssetBundleType type, string dirName, string objName, Action<Object> func)
    {
        string path = dirName + "/" + objName;
        // The path is cached only on arrival, so two requests made before the first load finishes
        // both start a load.
        if (!_objectList.ContainsKey(path))
        {
            Type assetType = (objName.EndsWith(".moc") || objName.EndsWith(".mtn")) ? typeof(TextAsset) : typeof(Texture2D);
            SceneBase.loadAssetbundle.loadAsset(type, path, assetType, false, (asset) => {
                // A failed load caches nothing and never calls func.
                if (asset != null)
                {
                    _objectList[path] = asset;
                    func(asset);
                }
            });
            return;
        }
        func(_objectList[path]);
    }
}
