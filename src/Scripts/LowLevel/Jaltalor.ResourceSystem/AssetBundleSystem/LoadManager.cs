/*
 * Loads bundles, assets and scenes on demand and keeps what it loads in a depth-aware Cache. Each
 * bundle name is first remapped by the variant manager and checked for an available variant. The
 * bundle is then served from the cache, or read from disk by the raw loader and cached. When
 * dependencies are enabled, every dependency the manifest lists is loaded the same way. Assets and
 * scenes are located through the bundle map, and loaded assets are cached by asset name. Init must
 * run before any other call, because it creates the cache.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace ResourceSystem.AssetBundleSystem
{
    public class LoadManager
        : MonoBehaviour, ILoadManager, IManager
    {
        [SerializeField]
        private bool useDependencies = true;

        /// <summary>
        /// Created in Init and null before it.
        /// </summary>
        private Cache cache;

        [Inject]
        private IVariantManager variantManager;
        [Inject]
        private IAssetBundleLoaderRaw rawLoader;
        [Inject]
        private IManifestManager manifestManager;
        [Inject]
        private IAssetBundleMap assetBundleMap;

        public void Init()
        {
            cache = new Cache();
        }

        public void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // The bundle is loaded first so SceneManager can find a scene that lives in a bundle.
            LoadBundleThatContainsScene(sceneName);
            SceneManager.LoadScene(sceneName, mode);
        }
        public IEnumerator LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            LoadBundleThatContainsScene(sceneName);
            var asyncLoad = SceneManager.LoadSceneAsync(sceneName, mode);
            // Checks once per frame until the scene load completes.
            while (!asyncLoad.isDone)
                yield return null;
        }
        public void LoadBundleThatContainsScene(string assetName)
        {
            string bundleName = assetBundleMap.GetBundleContainingScene(assetName);
            LoadBundleAndDependencies(bundleName);
        }
        public void UnloadBundleThatContainsScene(string sceneName)
        {
            string bundleName = assetBundleMap.GetBundleContainingScene(sceneName);
            // Unloads only that bundle; its dependencies stay loaded.
            UnloadBundle(bundleName);
        }
        public void LoadAllScenesFromBundle(string bundleName)
        {
            var bundle = LoadBundleAndDependencies(bundleName);
            if (bundle == null)
                return;
            foreach (var scenePath in bundle.GetAllScenePaths())
            {
                // Loaded additively, so each scene in the bundle is added next to those already
                // open.
                SceneManager.LoadScene(scenePath, LoadSceneMode.Additive);
            }
        }
        public Object[] LoadAllObjectsFromBundle(string bundleName)
        {
            var bundle = LoadBundleAndDependencies(bundleName);
            // Returns an empty array, not null, when the bundle cannot be loaded.
            if (bundle == null)
                return new Object[0];
            return bundle.LoadAllAssets();
        }

        public AssetBundle LoadBundleAndDependencies(string bundleName)
        {
            AssetBundle bundle = LoadAssetBundle(bundleName);
            if (bundle == null)
                return null;

            if (useDependencies)
            {
                // Dependencies are looked up with the name as given and remapped one by one inside
                // LoadAssetBundle. A dependency that fails to load does not stop the main bundle
                // from being returned.
                foreach (var dependentBundleName in manifestManager.GetAllDependencies(bundleName))
                {
                    LoadAssetBundle(dependentBundleName);
                }
            }

            return bundle;
        }

        private AssetBundle LoadAssetBundle(string bundleName)
        {
            // The remapped name is also the cache key, so names that remap to the same bundle
            // share one cache entry.
            bundleName = variantManager.RemapVariantName(bundleName);
            if (!variantManager.HasVariantAvailable(bundleName))
                return null;

            if (cache.ContainsAssetBundle(bundleName))
            {
                return cache.GetAssetBundle(bundleName);
            }

            var bundle = rawLoader.Load(bundleName);
            if (bundle == null)
                return null;

            cache.AddAssetBundle(bundleName, bundle);
            return bundle;
        }

        private void UnloadBundle(string bundleName)
        {
            bundleName = variantManager.RemapVariantName(bundleName);
            if (cache.ContainsAssetBundle(bundleName))
            {
                // Unload(true) also destroys objects that were loaded from this bundle.
                cache.GetAssetBundle(bundleName).Unload(true);
                cache.RemoveAssetBundle(bundleName);
            }
        }

        public void UnloadAllFromCurrentDepth()
        {
            // Bundles are unloaded before their entries are removed, because ClearFromCurrentDepth
            // only removes entries.
            foreach (var bundle in cache.AssetBundlesFromCurrentDepth())
            {
                bundle.Unload(true);
            }

            cache.ClearFromCurrentDepth();
        }

        public IEnumerable<AssetBundle> GetLoadedAssetBundles()
        {
            return cache.AssetBundles();
        }

        public T LoadAsset<T>(string assetName)
            where T : Object
        {
            // Throws InvalidCastException if the asset is of another type; null passes through
            // unchanged.
            return (T)LoadAsset(assetName);
        }

        private Object LoadAsset(string assetName)
        {
            // Because the cache is keyed by asset name, later requests return the same object
            // without touching the bundle.
            if (cache.ContainsObject(assetName))
            {
                return cache.GetObject(assetName);
            }

            string bundleName = assetBundleMap.GetBundleContainingAsset(assetName);
            // An empty string from the map means no bundle holds the asset.
            if (bundleName == string.Empty)
                return null;

            AssetBundle bundle = LoadBundleAndDependencies(bundleName);
            if (bundle == null)
                return null;

            var asset = bundle.LoadAsset(assetName);
            // Only assets that were found are cached, so a missing asset is looked up again on
            // every call.
            if(asset != null)
                cache.AddObject(assetName, asset);

            return asset;
        }

        public void IncreaseCacheDepth()
        {
            cache.IncreaseDepth();
        }

        public void DecreaseCacheDepth()
        {
            cache.DecreaseDepth();
        }

        public void Dispose()
        {
            // Unloads bundles at or above the current depth, then disposes the cache, which drops
            // every entry.
            UnloadAllFromCurrentDepth();
            cache.Dispose();
        }
    }

}
