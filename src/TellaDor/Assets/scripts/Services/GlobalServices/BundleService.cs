namespace TellaDor.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using ResourceSystem.AssetBundleSystem;
    using UnityEngine;
    using Zenject;

    /// <summary>
    /// Bundle service: the simulator's front to the asset-bundle system (IResourceManager, the AssetBundleManager with
    /// its manifest, map, variant and load managers), which it starts with the global services. A scene's bundle is
    /// the one the bundle map says holds the scene, loaded with its dependencies; the scene itself is loaded by
    /// whoever asked for its bundle (IGlobalSceneryService) once the bundle reports FINISHED. The bundles loaded for an
    /// exercise's scenes (after InitBundlesForScene) are one cache depth, unloaded together by UnloadBundles. An asset
    /// that no bundle holds is looked up among the Resources (by its path, then by its name).
    /// </summary>
    public class BundleService : MonoBehaviour, IBundleService
    {
        #region Events

        public event ServiceReady OnServiceReady;

        public event ServiceInitializationFailed OnServiceFailed;

        public event BundleManagerVersion OnBundleVersionResult;

        public event LoadingBundle OnLoadingBundle;

        #endregion

        #region Private Properties

        private const string LOG_TAG = "Bundle Service";
        private const string SCENE_EXTENSION = ".unity";

        readonly TellaDor.Log.IExtendedLogger logger = Singleton<TellaDor.Log.LogManager>.Instance.GetLogger();

        [Inject]
        private IResourceManager resourceManager;

        private string latestVersion;

        #endregion

        public string ServiceName
        {
            get { return this.GetType().ToString(); }
        }

        public bool IsServiceReady { get; private set; }

        public void GlobalInitialization()
        {
            resourceManager.Initialize();
            latestVersion = ReadLatestVersion();
            logger.Log(LOG_TAG, "Bundles version " + latestVersion);
            IsServiceReady = true;

            if (OnBundleVersionResult != null)
            {
                OnBundleVersionResult(latestVersion);
            }

            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }

        /// <summary>
        /// The bundles are built with the player, so their version is the application's.
        /// </summary>
        public string ReadLatestVersion()
        {
            if (string.IsNullOrEmpty(latestVersion))
            {
                latestVersion = Application.version;
            }

            return latestVersion;
        }

        #region Assets

        public void LoadAsset(string name, Action<UnityEngine.Object> onLoad)
        {
            var asset = FindAsset(name);
            if (asset == null)
            {
                logger.LogWarning(LOG_TAG, "Asset not found in bundles: " + name);
            }

            if (onLoad != null)
            {
                onLoad(asset);
            }
        }

        public void LoadAssets(string[] names, Action<UnityEngine.Object[]> onLoad)
        {
            LoadAssets(names, null, onLoad);
        }

        public void LoadAssets(string[] names, string extension, Action<UnityEngine.Object[]> onLoad)
        {
            var assets = new UnityEngine.Object[names == null ? 0 : names.Length];
            for (int i = 0; i < assets.Length; i++)
            {
                string name = names[i];
                if (!string.IsNullOrEmpty(extension) && !string.IsNullOrEmpty(name) && !name.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                {
                    name += extension.StartsWith(".") ? extension : "." + extension;
                }

                assets[i] = FindAsset(name);
                if (assets[i] == null)
                {
                    logger.LogWarning(LOG_TAG, "Asset not found in bundles: " + name);
                }
            }

            if (onLoad != null)
            {
                onLoad(assets);
            }
        }

        public void LoadFromResources(string name, Action<UnityEngine.Object> onLoad)
        {
            var asset = string.IsNullOrEmpty(name) ? null : Resources.Load(WithoutExtension(name));
            if (asset == null)
            {
                logger.LogWarning(LOG_TAG, "Asset not found in Resources: " + name);
            }

            if (onLoad != null)
            {
                onLoad(asset);
            }
        }

        public void LoadAllAssetsFromBundle(string bundleName, Action<UnityEngine.Object[]> onLoad)
        {
            if (string.IsNullOrEmpty(bundleName))
            {
                logger.LogError(LOG_TAG, "Bundle name is empty or null loading all its assets");
                if (onLoad != null)
                {
                    onLoad(new UnityEngine.Object[0]);
                }

                return;
            }

            UnityEngine.Object[] assets = resourceManager.LoadAllObjectsFromBundle(BundleName(bundleName));
            if (onLoad != null)
            {
                onLoad(assets);
            }
        }

        /// <summary>
        /// Bundle asset names are file names ("Folder/name.prefab", often lower case): the bundle that the map says
        /// holds the asset gives it; else the Resources, by its path (without extension) and then by its name.
        /// </summary>
        private UnityEngine.Object FindAsset(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            var asset = resourceManager.Load<UnityEngine.Object>(name);
            if (asset != null)
            {
                return asset;
            }

            string path = WithoutExtension(name);
            asset = Resources.Load(path);
            if (asset != null)
            {
                return asset;
            }

            string shortName = Path.GetFileName(path);
            return Resources.LoadAll(string.Empty)
                .FirstOrDefault(a => a != null && string.Equals(a.name, shortName, StringComparison.OrdinalIgnoreCase));
        }

        private static string WithoutExtension(string name)
        {
            string path = name.Replace('\\', '/');
            string extension = Path.GetExtension(path);
            return string.IsNullOrEmpty(extension) ? path : path.Substring(0, path.Length - extension.Length);
        }

        #endregion

        #region Scenes

        public void LoadScene(string sceneName, Action<string, BundleLoadStatus> onStatusChanged)
        {
            LoadBundleOfScene(sceneName, onStatusChanged);
        }

        public void LoadSceneAdditive(string sceneName, Action<string, BundleLoadStatus> onStatusChanged)
        {
            LoadBundleOfScene(sceneName, onStatusChanged);
        }

        public void LoadSceneBundle(string sceneName, Action OnBundleLoaded)
        {
            LoadBundleOfScene(sceneName, null);
            if (OnBundleLoaded != null)
            {
                OnBundleLoaded();
            }
        }

        /// <summary>
        /// The scenes of the bundles named after the scenery: "[scenery]_[part]" (lighting, occlusion, zones...).
        /// </summary>
        public string[] GetLocalizatedScenes(string name, LoadFromSource loadSceneFrom = LoadFromSource.Bundle)
        {
            if (string.IsNullOrEmpty(name))
            {
                return new string[0];
            }

            string scenery = SceneName(name);
            return resourceManager.GetScenesFilterByName(scene => scene.StartsWith(scenery + "_", StringComparison.OrdinalIgnoreCase))
                .Distinct()
                .ToArray();
        }

        public void UnloadSceneBundle(string sceneName)
        {
            if (!string.IsNullOrEmpty(sceneName))
            {
                resourceManager.UnloadBundleThatContainsScene(SceneName(sceneName));
            }
        }

        private void LoadBundleOfScene(string sceneName, Action<string, BundleLoadStatus> onStatusChanged)
        {
            RaiseStatus(sceneName, BundleLoadStatus.STARTED, onStatusChanged);
            resourceManager.LoadBundleThatContainsScene(SceneName(sceneName));
            RaiseStatus(sceneName, BundleLoadStatus.FINISHED, onStatusChanged);
        }

        private void RaiseStatus(string sceneName, BundleLoadStatus status, Action<string, BundleLoadStatus> onStatusChanged)
        {
            if (OnLoadingBundle != null)
            {
                OnLoadingBundle(BundleName(SceneName(sceneName)) + SCENE_EXTENSION, status);
            }

            if (onStatusChanged != null)
            {
                onStatusChanged(sceneName, status);
            }
        }

        private static string SceneName(string scene)
        {
            if (string.IsNullOrEmpty(scene))
            {
                return string.Empty;
            }

            string name = Path.GetFileName(scene.Replace('\\', '/'));
            return name.EndsWith(SCENE_EXTENSION, StringComparison.OrdinalIgnoreCase) ? name.Substring(0, name.Length - SCENE_EXTENSION.Length) : name;
        }

        #endregion

        #region Bundles

        public string[] GetLoadedAssetBundlesName()
        {
            return resourceManager.GetLoadedAssetBundlesName();
        }

        /// <summary>
        /// From here on, the bundles loaded belong to the scene about to be loaded (UnloadBundles drops them).
        /// </summary>
        public void InitBundlesForScene()
        {
            resourceManager.IncreaseCacheDepth();
        }

        /// <summary>
        /// Unloads a loaded bundle (the bundle system's own unloads go by scene or by load depth).
        /// </summary>
        public bool UnloadBundle(string bundleName, bool clean)
        {
            if (string.IsNullOrEmpty(bundleName))
            {
                return false;
            }

            var bundle = AssetBundle.GetAllLoadedAssetBundles().FirstOrDefault(b => b.name == BundleName(bundleName));
            if (bundle == null)
            {
                return false;
            }

            bundle.Unload(clean);
            logger.Log(LOG_TAG, "Bundle unloaded: " + bundle.name);
            return true;
        }

        /// <summary>
        /// Unloads the bundles loaded for the scene since InitBundlesForScene.
        /// </summary>
        public void UnloadBundles()
        {
            resourceManager.UnloadAllFromCurrentDepth();
            resourceManager.DecreaseCacheDepth();
        }

        /// <summary>
        /// Asset bundle names are lower case.
        /// </summary>
        private static string BundleName(string name)
        {
            return name.Replace('\\', '/').Trim('/').ToLowerInvariant();
        }

        #endregion
    }
}
