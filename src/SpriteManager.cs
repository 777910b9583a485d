/*
 * A lazily created shared instance that caches textures loaded from asset bundles, keyed by file
 * path. Register and RegisterNoCache call back at once when the path is already cached; otherwise
 * they start a load and call back when it arrives. Deregister and Refresh remove entries from the
 * cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpriteManager
{
    private static SpriteManager _spriteManager = null;
    public static SpriteManager GetInstance()
    {
        if (_spriteManager == null)
        {
            _spriteManager = new SpriteManager();
        }
        return _spriteManager;
    }

    Dictionary<string, Texture2D> _textureList;

    public SpriteManager(){
        _textureList = new Dictionary<string, Texture2D>();
    }

    public void Register(LoadAssetBundle.AssetBundleType type, string filePath, Action<Texture2D> func){
        if(!_textureList.ContainsKey(filePath)){
            SceneBase.loadAssetbundle.loadAsset(type, filePath, (obj)=>{
                // When the load yields null, nothing is cached and func is never called.
                if(obj!=null){
                    // This is checked again because two requests for the same path can both start
                    // a load before either finishes. The later result is then dropped, and the
                    // first cached texture is passed to func.
                    if(!_textureList.ContainsKey(filePath)){
                        _textureList.Add(filePath, (Texture2D)obj);
                    }
                    func(_textureList[filePath]);
                }
            }, true);
            return;
        }
        func(_textureList[filePath]);
    }

    public void RegisterNoCache(LoadAssetBundle.AssetBundleType type, string filePath, Action<Texture2D> func)
    {
        if (!_textureList.ContainsKey(filePath))
        {
            // Loads through loadAssetNoCache, but the texture still goes into this class's own
            // dictionary.
            SceneBase.loadAssetbundle.loadAssetNoCache(type, filePath, (obj) => {
                if (obj != null)
                {
                    if (!_textureList.ContainsKey(filePath))
                    {
                        _textureList.Add(filePath, (Texture2D)obj);
                    }
                    func(_textureList[filePath]);
                }
            }, true);
            return;
        }
        func(_textureList[filePath]);
    }

    public void Deregister(string registerName){
        if(_textureList.ContainsKey(registerName)){
            _textureList.Remove(registerName);
        }
    }

    /// <summary>
    /// Names that are not in the cache are skipped.
    /// </summary>
    public void Deregister(string[] registerNameList){
        foreach(var registerName in registerNameList){
            if(_textureList.ContainsKey(registerName)){
                _textureList.Remove(registerName);
            }
        }
    }

    public void Refresh(){
        _textureList.Clear();
    }
}
