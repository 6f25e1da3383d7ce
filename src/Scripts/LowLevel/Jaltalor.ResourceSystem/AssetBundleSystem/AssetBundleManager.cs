/*
 * Serves as the resource-facing front of the bundle system. Loading, unloading and cache-depth
 * calls go straight to the injected load manager, and scene filtering goes to the bundle map; none
 * of these add caching or checks of their own. Initialize calls Init on every injected manager in
 * list order, and Dispose calls Dispose on each. Initialize must therefore run before any loading
 * call that depends on state those managers create in Init, such as the load manager's cache.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace ResourceSystem.AssetBundleSystem
{
    public class AssetBundleManager : MonoBehaviour , IResourceManager
    {
        [Inject]
        private ILoadManager loadManager;
        [Inject]
        private IAssetBundleMap mapManager;
        [Inject]
        private List<IManager> managers;

        public void Initialize()
        {
            foreach (var manager in managers)
            {
                manager.Init();
            }
        }

        public void LoadScene(string sceneName, LoadSceneMode mode)
        {
            loadManager.LoadScene(sceneName, mode);
        }
        /// <summary>
        /// Yields the load manager's enumerator, so a caller's coroutine resumes only after the
        /// scene has finished loading.
        /// </summary>
        public IEnumerator LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            yield return loadManager.LoadSceneAsync(sceneName, mode);
        }
        public void LoadAllScenesFromBundle(string bundleName)
        {
            loadManager.LoadAllScenesFromBundle(bundleName);
        }
        public Object[] LoadAllObjectsFromBundle(string bundleName)
        {
            return loadManager.LoadAllObjectsFromBundle(bundleName);
        }
        public void UnloadAllFromCurrentDepth()
        {
            loadManager.UnloadAllFromCurrentDepth();
        }
        public AssetBundle LoadBundleAndDependencies(string bundleName)
        {
            return loadManager.LoadBundleAndDependencies(bundleName);
        }
        public void LoadBundleThatContainsScene(string sceneName)
        {
            loadManager.LoadBundleThatContainsScene(sceneName);
        }
        public void UnloadBundleThatContainsScene(string sceneName)
        {
            loadManager.UnloadBundleThatContainsScene(sceneName);
        }
        public T Load<T>(string assetName)
            where T : Object
        {
            return loadManager.LoadAsset<T>(assetName);
        }
        /// <summary>
        /// Lists the names of the bundles held in the load manager's cache at every depth, not just
        /// the current one.
        /// </summary>
        public string[] GetLoadedAssetBundlesName()
        {
            return loadManager.GetLoadedAssetBundles()
                .Select(bundle => bundle.name)
                .ToArray();
        }
        public void IncreaseCacheDepth()
        {
            loadManager.IncreaseCacheDepth();
        }
        public void DecreaseCacheDepth()
        {
            loadManager.DecreaseCacheDepth();
        }
        public string[] GetScenesFilterByName(System.Func<string, bool> predicate)
        {
            return mapManager.GetScenesFilterByName(predicate);
        }

        /// <summary>
        /// For the load manager, this unloads bundles at the current depth and then drops its
        /// cache, so no loading call works afterwards.
        /// </summary>
        public void Dispose()
        {
            foreach (var manager in managers)
            {
                manager.Dispose();
            }
        }
    }
}
