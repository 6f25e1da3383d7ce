using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace ResourceSystem.AssetBundleSystem
{
    /// <summary>
    /// The asset-bundle map: read from assetBundleMap.json in the bundle folder, or built from the manifest's bundles
    /// when there is no such file.
    /// </summary>
    public class BaseAssetBundleMap<T> : MonoBehaviour, IAssetBundleMap, IManager
        where T : MapElement, new()
    {
        [SerializeField]
        private string bundlePath = string.Empty;
        public bool useStreamingAssets;

        [InjectOptional]
        private IManifestManager manifestManager;
        [InjectOptional]
        private IAssetBundleLoaderRaw rawLoader;

        private List<T> elements;

        public string BundlePath
        {
            get { return useStreamingAssets ? Application.streamingAssetsPath : bundlePath; }
            set { bundlePath = value; }
        }

        protected IEnumerable<T> Elements
        {
            get
            {
                if (elements == null)
                    elements = BuildFromManifest();
                return elements;
            }
        }

        public void Init()
        {
            elements = AssetBundleMapUtility.LoadMapFromFile<T>(BundlePath);
        }

        private List<T> BuildFromManifest()
        {
            if (manifestManager == null || rawLoader == null)
                return new List<T>();

            return AssetBundleMapUtility.CreateMapElements<T>(manifestManager.GetAllAssetBundles(), rawLoader.Load);
        }

        public string GetBundleContainingAsset(string assetName)
        {
            var element = Elements.FirstOrDefault(e => !e.isScene && e.Matches(assetName));
            return element == null ? string.Empty : element.bundleName;
        }

        public string GetBundleContainingScene(string sceneName)
        {
            var element = Elements.FirstOrDefault(e => e.isScene && e.Matches(sceneName));
            return element == null ? string.Empty : element.bundleName;
        }

        public string[] GetScenesFilterByName(System.Func<string, bool> predicate)
        {
            return Elements
                .Where(e => e.isScene)
                .Select(e => e.ShortName)
                .Where(predicate)
                .ToArray();
        }

        public void Dispose()
        {
            elements = null;
        }
    }
}
