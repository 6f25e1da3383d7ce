using UnityEngine;

namespace ResourceSystem.AssetBundleSystem
{
    /// <summary>
    /// Opens a bundle file by its name from the bundle folder, without cache or dependencies (null when it fails).
    /// </summary>
    public interface IAssetBundleLoaderRaw
    {
        AssetBundle Load(string bundleName);
    }
}
