using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ResourceSystem.AssetBundleSystem
{
    /// <summary>
    /// Front of the resource system: scenes, bundles and assets by name, wherever they are stored.
    /// </summary>
    public interface IResourceManager
    {
        void Initialize();
        void LoadScene(string sceneName, LoadSceneMode mode);
        IEnumerator LoadSceneAsync(string sceneName, LoadSceneMode mode);
        void LoadAllScenesFromBundle(string bundleName);
        Object[] LoadAllObjectsFromBundle(string bundleName);
        void UnloadAllFromCurrentDepth();
        AssetBundle LoadBundleAndDependencies(string bundleName);
        void LoadBundleThatContainsScene(string sceneName);
        void UnloadBundleThatContainsScene(string sceneName);
        T Load<T>(string assetName) where T : Object;
        string[] GetLoadedAssetBundlesName();
        void IncreaseCacheDepth();
        void DecreaseCacheDepth();
        string[] GetScenesFilterByName(System.Func<string, bool> predicate);
        void Dispose();
    }
}
