namespace ResourceSystem.AssetBundleSystem
{
    /// <summary>
    /// Chooses the variant of a bundle to load ("name" to "name.variant") and tells whether that bundle can be loaded.
    /// </summary>
    public interface IVariantManager
    {
        string RemapVariantName(string bundleName);
        bool HasVariantAvailable(string bundleName);
    }
}
