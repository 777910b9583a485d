/// <summary>
/// Pairs an asset bundle type with an asset name and maps the type to a bundle version number taken
/// from Environment constants. version is not stored. It is worked out from assetType on every
/// read, so changing assetType after construction changes the version returned.
/// </summary>
public class AssetBundleData {
    public AssetBundleData( LoadAssetBundle.AssetBundleType assetType_, string assetName_ ) {
        assetType = assetType_;
        assetName = assetName_;
    }

    public LoadAssetBundle.AssetBundleType assetType;
    public string assetName;
    int _version;

    public int version {
        get {
            // Sprite, accessory pack, the three voice types and the three character types each
            // read their own named Environment constant.
            switch ( assetType ) {
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_SPRITE:
                    return Environment.OTHER_BUNDLE_VERSION;
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_ACCESSORY_PACK:
                    return Environment.ACCESSORY_BUNDLE_VERSION;
            case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_VER1_VOICE:
                    return Environment.VOICE_BUNDLE_VERSION;
            case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_VER2_VOICE:
                return Environment.VOICE2_BUNDLE_VERSION;
            case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_VER3_VOICE:
                return Environment.VOICE3_BUNDLE_VERSION;
            case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_VER1_CAT:
                    return Environment.CHARA_BUNDLE_VERSION;
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_VER2_CAT:
                    return Environment.CHARA2_BUNDLE_VERSION;
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_VER3_CAT:
                    return Environment.CHARA3_BUNDLE_VERSION;
                
                //同じバージョンでやるもの
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_ACCESSORY:
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_ACCESSORY_ICON:
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_LIVE2D_PACK:
                case LoadAssetBundle.AssetBundleType.ASSETBUNDLE_HOME_BG:
                    // Accessory, accessory icon, Live2D pack and home background types all yield
                    // 0, the same value the default branch gives any type not listed.
                    return 0;

                default: return 0;
            }
        }
    }
}
