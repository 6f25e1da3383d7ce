namespace ResourceSystem.AssetBundleSystem
{
    /// <summary>
    /// Where each asset and scene is: the name of the bundle that holds it (string.Empty when no bundle does).
    /// </summary>
    public interface IAssetBundleMap
    {
        string GetBundleContainingAsset(string assetName);
        string GetBundleContainingScene(string sceneName);
        string[] GetScenesFilterByName(System.Func<string, bool> predicate);
    }
}
