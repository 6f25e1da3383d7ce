/*
 * Loads the manifest bundle through the raw loader during Init and answers dependency and
 * bundle-list queries from the AssetBundleManifest inside it. Every query requires Init to have
 * run first. Dispose unloads the manifest bundle together with the manifest object.
 */
using UnityEngine;
using Zenject;

namespace ResourceSystem.AssetBundleSystem
{
    public class ManifestManager : MonoBehaviour, IManifestManager, IManager
    {
        [SerializeField]
        public string manifestPath = string.Empty;

        private AssetBundle manifestAssetBundle;

        [Inject]
        private IAssetBundleLoaderRaw rawLoader;

        public AssetBundleManifest Manifest { get; private set; }

        public void Init()
        {
            LoadManifest();
        }

        private void LoadManifest()
        {
            // manifestPath is a bundle name resolved by the raw loader. If loading fails, the next
            // line throws a NullReferenceException.
            manifestAssetBundle = rawLoader.Load(manifestPath);
            Manifest = manifestAssetBundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
        }

        /// <summary>
        /// All dependencies include transitive ones, while direct dependencies list only the
        /// bundles referenced immediately.
        /// </summary>
        public string[] GetAllDependencies(string assetBundleName)
        {
            return Manifest.GetAllDependencies(assetBundleName);
        }
        public string[] GetDirectDependencies(string assetBundleName)
        {
            return Manifest.GetDirectDependencies(assetBundleName);
        }
        public string[] GetAllAssetBundles()
        {
            return Manifest.GetAllAssetBundles();
        }
        public string[] GetAllAssetBundlesWithVariant()
        {
            return Manifest.GetAllAssetBundlesWithVariant();
        }

        public void Dispose()
        {
            manifestAssetBundle.Unload(true);
        }

    }
}
