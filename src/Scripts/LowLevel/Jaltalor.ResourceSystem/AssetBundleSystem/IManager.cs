namespace ResourceSystem.AssetBundleSystem
{
    /// <summary>
    /// A part of the asset-bundle system that the AssetBundleManager starts and releases with the others.
    /// </summary>
    public interface IManager
    {
        void Init();
        void Dispose();
    }
}
