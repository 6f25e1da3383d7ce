/*
 * Loads scenes either through the bundle service or directly through Zenject's scene loader, and
 * announces each finished load through OnSceneryLoaded. LoadScene and LoadSceneAdditive store the
 * requested mode in the shared isAdditive flag. In bundle mode they then wait for the bundle
 * callback, which reads that flag to choose the mode; otherwise they start LoadSceneCoroutine at
 * once. Every completion path ends in FireOnSceneryLoaded, which refreshes the scenery data
 * manager before raising the event. GlobalInitialization only marks the service ready and raises
 * OnServiceReady.
 */
namespace TellaDor.Services
{
    using System.Collections;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using Zenject;

    /// <summary>
    /// Scenery service that manages the scenario
    /// </summary>
    public class GlobalSceneryService : MonoBehaviour, IGlobalSceneryService
    {
        #region Properties

        public LoadFromSource LoadSceneFrom => loadSceneFrom;

        /// <summary>
        /// Public so it can be set in the inspector; Bundle is the default, and any other value
        /// makes loads skip the bundle service and go straight to the Zenject loader.
        /// </summary>
        public LoadFromSource loadSceneFrom = LoadFromSource.Bundle;

        #endregion

        #region Events

        public event TellaDor.Services.SceneryLoaded OnSceneryLoaded;

        #endregion

        #region Injected properties

        [Inject] private IBundleService _bundleService;

        [Inject] private DiContainer _container;

        [Inject] private ZenjectSceneLoader _zenjectSceneLoader;
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        #endregion

        #region Private Properties

        /// <summary>
        /// Shared between a load request and the asynchronous bundle callback, so the callback uses
        /// whatever mode the most recent request stored when the callback runs.
        /// </summary>
        private bool isAdditive = false;
        readonly TellaDor.Log.IExtendedLogger logger = Singleton<TellaDor.Log.LogManager>.Instance.GetLogger();
        [SerializeField] private SceneryDataManager sceneryDataManager;
        private SceneryData _sceneryData;
        private const string LOG_TAG = "Scenery Service";

        #endregion

        private bool _IsServiceReady;
        /// <summary>
        /// Returns an explicitly assigned value when there is one, and falls back to the manager's
        /// current data while the backing field is null; assigning null restores the fallback.
        /// </summary>
        public SceneryData SceneryData
        {
            get
            {
                if (_sceneryData != null)
                {
                    return _sceneryData;
                }

                return sceneryDataManager.Current;
            }

            set { _sceneryData = value; }
        }


        public void GlobalInitialization()
        {
            IsServiceReady = true;
            if (OnServiceReady != null)
            {
                OnServiceReady(this);
            }
        }

        public string ServiceName
        {
            get { return this.GetType().ToString(); }
        }

        public bool IsServiceReady
        {
            get { return _IsServiceReady; }
            private set { _IsServiceReady = value; }
        }

        #region Public methods

        /// <summary>
        /// Unlike LoadSceneAdditive there is no null or empty check here, so the name goes straight
        /// to the bundle service or the scene loader.
        /// </summary>
        public void LoadScene(string sceneName)
        {
            isAdditive = false;

            if (loadSceneFrom == LoadFromSource.Bundle)
            {
                _bundleService.LoadScene(sceneName, LoadBundleStatusCallBack);
            }
            else
            {
                StartCoroutine(LoadSceneCoroutine(sceneName, LoadSceneMode.Single));
            }
        }

        public void LoadSceneAdditive(string sceneName)
        {
            // An empty or null name logs an error but still raises OnSceneryLoaded, so listeners
            // get a completion event even though no scene was loaded.
            if (string.IsNullOrEmpty(sceneName))
            {
                logger.LogError(LOG_TAG, "Scene name is empty or null loading scene additive");
                FireOnSceneryLoaded();
                return;
            }

            isAdditive = true;

            if (loadSceneFrom == LoadFromSource.Bundle)
            {
                _bundleService.LoadSceneAdditive(sceneName, LoadBundleStatusCallBack);
            }
            else
            {
                // Lo hacemos por este método ya que es el único que permite servicios posteriores a la escena original
                // y éstos servicios posteriores son los que tengan que cargar la escena en cuestión.
                StartCoroutine(LoadSceneCoroutine(sceneName, LoadSceneMode.Additive));
            }
        }
        #endregion

        /// <summary>
        /// Callback s the load bundle status.
        /// </summary>
        /// <param name="status">Status.</param>
        private void LoadBundleStatusCallBack(string sceneName, BundleLoadStatus status)
        {
            // Every status other than FINISHED is ignored, so nothing is loaded or announced until
            // the bundle reports that it has finished.
            if (status != BundleLoadStatus.FINISHED)
            {
                return;
            }

            if (isAdditive)
            {
                StartCoroutine(LoadSceneCoroutine(sceneName, LoadSceneMode.Additive));
            }
            else
            {
                StartCoroutine(LoadSceneCoroutine(sceneName, LoadSceneMode.Single));
            }
        }

        /// <summary>
        /// Load callback
        /// </summary>
        /// <param name="scn">Scn.</param>
        private void LoadCallback(Scene scn)
        {
            // Raises the loaded event only when the given scene reports itself as loaded.
            if (scn.isLoaded)
            {
                FireOnSceneryLoaded();
            }
        }

        /// <summary>
        /// Equivalent to async scene loading but without tick-based delays.
        /// </summary>
        /// <returns>The scene coroutine.</returns>
        /// <param name="sceneName">Scene name.</param>
        IEnumerator LoadSceneCoroutine(string sceneName, LoadSceneMode loadSceneMode)
        {
            // Loads with no extra bindings and a sibling relationship, so the new scene context
            // does not become a child of the current scene context.
            AsyncOperation ao = _zenjectSceneLoader.LoadSceneAsync(sceneName, loadSceneMode, null, LoadSceneRelationship.Sibling);

            // Polls once per frame at end of frame; the event fires only after the async operation
            // reports done.
            while (ao.isDone == false)
            {
                yield return new WaitForEndOfFrame();
            }
            FireOnSceneryLoaded();
        }

        private void FireOnSceneryLoaded()
        {
            // The manager lookup runs before the event, so it has already happened when handlers
            // run and read SceneryData.
            sceneryDataManager.FindSceneryData();
            if (OnSceneryLoaded != null)
            {
                OnSceneryLoaded("last");
            }
        }
    }
}
