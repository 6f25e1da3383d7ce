namespace TellaDor.Services
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using UnityEngine;

    /// <summary>
    /// Bundle service: keeps which asset bundles are loaded and serves their assets.
    /// A bundle's assets are found under the Resources folder of the bundle's name (an asset also by its own name);
    /// a scene's bundle is "[scene].unity", and the scene itself is loaded by whoever asked for its bundle
    /// (IGlobalSceneryService) once the bundle reports FINISHED.
    /// </summary>
    public class BundleService : MonoBehaviour, IBundleService
    {
        #region Events

        public event ServiceReady OnServiceReady;

        public event ServiceInitializationFailed OnServiceFailed;

        public event BundleManagerVersion OnBundleVersionResult;

        public event LoadingBundle OnLoadingBundle;

        #endregion

        #region Serialized properties

        /// <summary>
        /// Scenes held by the scene bundles (the bundle manifest's scene list). A scenery's localized scenes are
        /// the ones named after it: "[scenery]_[part]" (lighting, occlusion, zones...).
        /// </summary>
        public List<string> bundledScenes = new List<string>();

        #endregion

        #region Private Properties

        private const string LOG_TAG = "Bundle Service";
        private const string SCENE_EXTENSION = ".unity";

        readonly TellaDor.Log.IExtendedLogger logger = Singleton<TellaDor.Log.LogManager>.Instance.GetLogger();

        /// <summary>Loaded bundles, in load order, with the assets taken from each.</summary>
        private readonly Dictionary<string, List<UnityEngine.Object>> loadedBundles = new Dictionary<string, List<UnityEngine.Object>>();
        private readonly List<string> loadOrder = new List<string>();

        /// <summary>Bundles loaded for the current scene (since InitBundlesForScene), unloaded by UnloadBundles.</summary>
        private readonly List<string> sceneBundles = new List<string>();
        private bool loadingForScene;

        private string latestVersion;

        #endregion

        public string ServiceName
        {
            get { return this.GetType().ToString(); }
        }

        public bool IsServiceReady { get; private set; }

        public void GlobalInitialization()
        {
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

            string bundle = BundleName(bundleName);
            UnityEngine.Object[] assets = Resources.LoadAll(bundleName);
            MarkLoaded(bundle);
            loadedBundles[bundle].AddRange(assets.Where(a => !loadedBundles[bundle].Contains(a)));

            if (onLoad != null)
            {
                onLoad(assets);
            }
        }

        /// <summary>
        /// Bundle asset names are file names ("Folder/name.prefab", often lower case); Resources paths have no
        /// extension. Looks the asset up by its path, then by its name among every asset.
        /// </summary>
        private UnityEngine.Object FindAsset(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            string path = WithoutExtension(name);
            var asset = Resources.Load(path);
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
            foreach (var bundle in loadOrder.Where(IsSceneBundle).ToList())
            {
                UnloadBundle(bundle, true);
            }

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

        public string[] GetLocalizatedScenes(string name, LoadFromSource loadSceneFrom = LoadFromSource.Bundle)
        {
            if (string.IsNullOrEmpty(name))
            {
                return new string[0];
            }

            string scenery = SceneName(name);
            return bundledScenes
                .Where(scene => !string.IsNullOrEmpty(scene))
                .Select(SceneName)
                .Where(scene => scene.StartsWith(scenery + "_", StringComparison.OrdinalIgnoreCase))
                .Distinct()
                .ToArray();
        }

        public void UnloadSceneBundle(string sceneName)
        {
            if (!string.IsNullOrEmpty(sceneName))
            {
                UnloadBundle(SceneBundleName(sceneName), true);
            }
        }

        private void LoadBundleOfScene(string sceneName, Action<string, BundleLoadStatus> onStatusChanged)
        {
            string bundle = SceneBundleName(sceneName);
            RaiseStatus(sceneName, bundle, BundleLoadStatus.STARTED, onStatusChanged);
            MarkLoaded(bundle);
            RaiseStatus(sceneName, bundle, BundleLoadStatus.FINISHED, onStatusChanged);
        }

        private void RaiseStatus(string sceneName, string bundle, BundleLoadStatus status, Action<string, BundleLoadStatus> onStatusChanged)
        {
            if (OnLoadingBundle != null)
            {
                OnLoadingBundle(bundle, status);
            }

            if (onStatusChanged != null)
            {
                onStatusChanged(sceneName, status);
            }
        }

        private bool IsSceneBundle(string bundle)
        {
            return bundle.EndsWith(SCENE_EXTENSION, StringComparison.Ordinal);
        }

        private static string SceneBundleName(string sceneName)
        {
            return BundleName(SceneName(sceneName)) + SCENE_EXTENSION;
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
            return loadOrder.ToArray();
        }

        /// <summary>
        /// From here on, the bundles loaded belong to the scene about to be loaded (UnloadBundles drops them).
        /// </summary>
        public void InitBundlesForScene()
        {
            sceneBundles.Clear();
            loadingForScene = true;
        }

        public bool UnloadBundle(string bundleName, bool clean)
        {
            if (string.IsNullOrEmpty(bundleName))
            {
                return false;
            }

            string bundle = BundleName(bundleName);
            List<UnityEngine.Object> assets;
            if (!loadedBundles.TryGetValue(bundle, out assets))
            {
                return false;
            }

            if (clean)
            {
                foreach (var asset in assets)
                {
                    Resources.UnloadAsset(asset);
                }
            }

            loadedBundles.Remove(bundle);
            loadOrder.Remove(bundle);
            sceneBundles.Remove(bundle);
            logger.Log(LOG_TAG, "Bundle unloaded: " + bundle);
            return true;
        }

        /// <summary>
        /// Unloads the bundles loaded for the scene since InitBundlesForScene.
        /// </summary>
        public void UnloadBundles()
        {
            foreach (var bundle in sceneBundles.ToList())
            {
                UnloadBundle(bundle, true);
            }

            sceneBundles.Clear();
            loadingForScene = false;
        }

        private void MarkLoaded(string bundle)
        {
            if (loadedBundles.ContainsKey(bundle))
            {
                return;
            }

            loadedBundles.Add(bundle, new List<UnityEngine.Object>());
            loadOrder.Add(bundle);
            if (loadingForScene)
            {
                sceneBundles.Add(bundle);
            }

            logger.Log(LOG_TAG, "Bundle loaded: " + bundle);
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
