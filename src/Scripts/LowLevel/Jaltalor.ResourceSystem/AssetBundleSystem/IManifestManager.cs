namespace ResourceSystem.AssetBundleSystem
{
    /// <summary>
    /// The bundle folder's manifest: which bundles there are and which bundles each one needs.
    /// </summary>
    public interface IManifestManager
    {
        string[] GetAllDependencies(string assetBundleName);
        string[] GetDirectDependencies(string assetBundleName);
        string[] GetAllAssetBundles();
        string[] GetAllAssetBundlesWithVariant();
    }
}
