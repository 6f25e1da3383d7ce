/*
 * Binds the generic bundle map base to the plain MapElement entry type.
 */
namespace ResourceSystem.AssetBundleSystem
{
    public class AssetBundleMap : BaseAssetBundleMap<MapElement>
    {
        
    }
}
