using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ResourceSystem.AssetBundleSystem
{
    /// <summary>
    /// Loads bundles with their dependencies, and the scenes and assets in them, keeping them in a cache by depth.
    /// </summary>
    public interface ILoadManager
    {
        void LoadScene(string sceneName, LoadSceneMode mode);
        IEnumerator LoadSceneAsync(string sceneName, LoadSceneMode mode);
        void LoadBundleThatContainsScene(string assetName);
        void UnloadBundleThatContainsScene(string sceneName);
        void LoadAllScenesFromBundle(string bundleName);
        Object[] LoadAllObjectsFromBundle(string bundleName);
        AssetBundle LoadBundleAndDependencies(string bundleName);
        void UnloadAllFromCurrentDepth();
        IEnumerable<AssetBundle> GetLoadedAssetBundles();
        T LoadAsset<T>(string assetName) where T : Object;
        void IncreaseCacheDepth();
        void DecreaseCacheDepth();
    }
}
