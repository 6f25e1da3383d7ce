using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using TellaDor.QUAVIVEL;
using TellaDor.QUAVIVEL.Messages;
using TellaDor.Configuration;
using TellaDor.Configuration.Model;
using TellaDor.Exceptions;
using TellaDor.HUD;
using Zenject;
using TellaDor.Log;
using TellaDor.Services.VR;
using System.Linq;
using Sirenix.OdinInspector;
using Rewired.UI.ControlMapper;

namespace TellaDor.Services
{
    //------------------------------------------------------------------------------
    //Log: Extend the base of the GUI Service when the process is a statemachine process
    // it handle the initialization and creation of the service states 
    public abstract class AbstractStateMachineGUIService : SMKBehaviour, IGUIService
    {
        #region Monitors injection items


        [Inject]
        private IConfiguration configuration = null;

        [Inject]
        private DiContainer container = null;

        private HMonitorContainer monitorDB;

        #endregion

        protected IExtendedLogger logger = LogManager.Instance.GetLogger();
        protected static string logTag = StringUtils.RemoveNamespaceFromClassName(typeof(IGUIService).ToString());


        /// <summary>
        /// Container to use when the service are child of a scene gui service, if not the static container will be return
        /// </summary>
        private DiContainer Container
        {
            get
            {
                // Set only by SubscribeSceneGUI. Before that call, the injected container is used.
                if (ObjectUtil.IsNotNull(sceneGUI))
                    return sceneGUI.Container;


                return _container;
            }
        }

        /// <summary>
        /// when is a child this method are called
        /// </summary>
        /// <param name="sceneGuiService"></param>
        public void SubscribeSceneGUI(ISceneGUIService sceneGuiService)
        {
            sceneGUI = sceneGuiService;
        }

        public IConfiguration Configuration
        {
            get { return _configuration; }
        }

        public IEventHUB EventHUB
        {
            get { return _eventHUB; }
        }

        public string ServiceName
        {
            get { return GetType().ToString(); }
        }

        [Inject]
        protected IEventHUB _eventHUB = null;
        [Inject]
        protected IConfiguration _configuration = null;
        [Inject]
        protected DiContainer _container = null;
        [Inject]
        protected IBundleService _bundleService = null;


        [Inject]
        protected IInputService input;

        [Inject]
        protected IGlobalCameraService globalCameraService;

        [Inject]
        protected IGlobalVRService globalVrService = null;

        [Inject]
        private ILocalizationService localization = null;

        public IBundleService BundleService
        {
            get { return _bundleService; }
        }

        public bool IsVRActive
        {
            get
            {
                return globalVrService.IsVR();
            }
        }

        private const int actionMonitorSettings = 151;


        private HudScreenConfiguration _hudScreenConfiguration;
        //Pull all MD Prefabs in Resources as Injectable resopurces to avoid resources read
        [Inject(Id = "typeHudElements")]
        protected List<Param> _typeHudElementMap = null;

        public Dictionary<string, UnityEngine.Object> TypeHudElementsCache
        {
            get { return _TypeHudElementsCache; }
            private set { _TypeHudElementsCache = value; }
        }
        public Dictionary<string, string> DescriptorToComponent
        {
            get { return _DescriptorToComponent; }
            private set { _DescriptorToComponent = value; }
        }

        [HideInInspector]
        public UnityEngine.Sprite m_ApplicationLogo = null;

        private ISceneGUIService sceneGUI;

        private bool HUDElementsCacheReady = false;
        private Dictionary<string, UnityEngine.Object> _TypeHudElementsCache;
        private Dictionary<string, List<string>> _PrefabNameToType;
        private Dictionary<string, string> _DescriptorToComponent;

        public bool IsServiceReady
        {
            get { return _IsServiceReady; }
        }
        protected bool _IsServiceReady = false;

        protected HUDMonitor m_MainMonitor;
        public Camera HUDMainCamera;
        public GameObject mdMonitorPrefab;
        public GameObject oldMonitorPrefab;

        protected ProxyScreen m_currentScreen;
        protected Dictionary<string, ProxyScreen> screenRegistry;
        protected Dictionary<string, ProxyAtlas> atlasRegistry;
        protected Dictionary<string, ProxyPopup> popupRegistry;
        protected Dictionary<string, IAnimDefinition> animDefinitions;
        protected Dictionary<string, HMonitor> monitorsConfiguration;
        protected Dictionary<string, string> m_defaultParameters;
        protected object currentScreenData;
        protected bool enableMouse;
        protected ProxyPopup currentPopup;
        protected Stack<ProxyPopup> popupStack;
        protected Func<string, bool> m_signalCallback;

        /// <summary>
        /// Replaced by the HUD position count in PreInitialization.
        /// </summary>
        protected int m_numMonitors = 4;
        protected List<HUDMonitor> Monitors = new List<HUDMonitor>();

        public abstract event ServiceReady OnServiceReady;

        public abstract event ServiceInitializationFailed OnServiceFailed;

        #region State machine definition

        public abstract void ConfigureStateMachine();

        public abstract ProxyScreen GetInitialScreenState();

        public abstract ProxyScreen GetNullScreenState();

        public abstract void HideAllScreens();

        public abstract GameObject GetUIRoot();

        public abstract void NotifyEventMessage(IGUIServiceMessage guiMessage);

        public abstract string GetDefaultPopupPrefabKey();

        public abstract string GetNullScreenName();

        public abstract void Dispose();

        public abstract void CreateAtlasCache(XmlNodeList atlases);

        #endregion

        #region IGUIService required service method

        public int numMonitors
        {
            get { return m_numMonitors; }
            set { m_numMonitors = value; }
        }

        public List<HUDMonitor> GetMonitors
        {
            get { return Monitors; }
        }

        public IHScreen CurrentScreen
        {
            // Returns the first sub screen of the proxy, not the proxy itself.
            get { return (m_currentScreen != null) ? m_currentScreen.screens[0] : null; }
        }

        public Dictionary<string, string> DefaultParameters
        {
            get { return m_defaultParameters; }
            set { m_defaultParameters = value; }
        }

        public Func<string, bool> CurrentScreenCallback
        {
            get { return m_signalCallback; }
        }

        /// <summary>
        /// Depricated, use IInputService to handle mouse and keyboard active/deactive
        /// </summary>
        /// <param name="active"></param>
        public void EnableMouse(bool active)
        {

        }
        /// <summary>
        ///Return atlas [for multiple purpose use that we already have]
        /// </summary>
        public Atlas GetAtlas(string keyName, Action<UnityEngine.Object> onAtlasReady)
        {
            if (atlasRegistry.ContainsKey(keyName))
            {
                return atlasRegistry[keyName].GetAtlas(onAtlasReady);
            }
            return null;
        }

        public IAnimDefinition GetAnimationDefinition(string name)
        {
            if (animDefinitions.ContainsKey(name))
                return animDefinitions[name];

            return null;
        }

        /// <summary>
        ///Return string configurations for a siplified configuration map
        /// </summary>
        public HMonitor GetMonitorsConfiguration(string id)
        {
            if (monitorsConfiguration.ContainsKey(id))
            {
                return monitorsConfiguration[id];
            }
            return null;
        }

        /// <summary>
        ///Return monitor object from id
        /// </summary>
        public HUDMonitor GetMonitor(int id)
        {
            // Indexes by list position, which matches Id as assigned in CalculateMonitors.
            return Monitors[id];
        }
        #endregion


        /// <summary>
        /// this method will be call from the concret child to start all the process
        /// put in order all the service prerequisites and after execute the next main step
        /// </summary>
        protected void PreInitialization()
        {
            // Must run first: the monitor count comes from its hudPositions, and
            // ParseMonitorsConfig reads that count.
            _hudScreenConfiguration = GetConfiguration();

            numMonitors = _hudScreenConfiguration.hudPositions.Count;
            ParseMonitorsConfig();

            // The screen, popup and animation registries are built before ConfigureStateMachine
            // runs.
            ParseGUIManagerConfig(configuration.ProductModel.ProductGUIManagerConfig);

            // Three is only the initial capacity; the stack grows as needed.
            popupStack = new Stack<ProxyPopup>(3);

            ConfigureStateMachine();

            input.OnServiceReady += OnInputReady;

            // If the camera service is already ready, this calls directly with null, so no
            // unsubscription happens.
            if (globalCameraService.IsServiceReady)
            {
                FinishInitialization(null);

            }
            else
            {
                globalCameraService.OnServiceReady += FinishInitialization;
            }
        }

        private HudScreenConfiguration GetConfiguration()
        {
            var path = globalVrService.IsVR() ? configuration.ProductModel.HudPositionConfigurationVR : configuration.ProductModel.HudPositionConfiguration;

            return Resources.Load<HudScreenConfiguration>(path);
        }

        /// <summary>
        /// When the camera service is ready, populate the monitors and add canvas componentes
        /// </summary>
        /// <param name="service"></param>
        private void FinishInitialization(IService service)
        {
            // A non-null service means the call came from the ready event, so the handler removes
            // itself and runs only once.
            if (ObjectUtil.IsNotNull(service))
            {
                globalCameraService.OnServiceReady -= FinishInitialization;
            }


            // In multi-display mode each monitor prefab gets its own camera and canvas display in
            // CalculateMonitors, so the shared overlay canvas is added only otherwise.
            if (globalCameraService.IsMultiDisplay() == false)
            {
                AddCanvasComponents();
            }


            CalculateMonitors();
        }

        private void AddCanvasComponents()
        {
            Canvas canvas = gameObject.AddComponent<Canvas>();
            canvas.renderMode = UnityEngine.RenderMode.ScreenSpaceOverlay;

            var raycaster = gameObject.AddComponent<UnityEngine.UI.GraphicRaycaster>();
            raycaster.ignoreReversedGraphics = true;
            raycaster.blockingObjects = UnityEngine.UI.GraphicRaycaster.BlockingObjects.None;

            var canvasScaler = gameObject.AddComponent<CanvasScalerExt>();
            canvasScaler.uiScaleMode = UnityEngine.UI.CanvasScaler.ScaleMode.ScaleWithScreenSize;
            // The reference width grows with the monitor count. Example: three positions give 5760
            // by 1080.
            canvasScaler.referenceResolution = new Vector2(_hudScreenConfiguration.hudPositions.Count * 1920, 1080);
            canvasScaler.screenMatchMode = UnityEngine.UI.CanvasScaler.ScreenMatchMode.MatchWidthOrHeight;
            // Zero matches on width only, so the UI scales to fit the combined monitor width.
            canvasScaler.matchWidthOrHeight = 0.0f;
        }

        private void OnInputReady(IService service)
        {
            // Unsubscribes itself so that the button binding is added only once.
            input.OnServiceReady -= OnInputReady;

            // The button bound to actionMonitorSettings opens the monitor settings popup.
            // OnDisable removes this binding.
            input.SubscribeButtonPressed(SetMonitorSettings, actionMonitorSettings);
        }

        /// <summary>
        /// the siguient 3 method makes the sequence of initialization of the service
        /// First method that each child need implement to start all hud service flow
        /// </summary>
        public virtual void GlobalInitialization()
        {
            PreInitialization();

            Initialize(InitializationCallback);
        }

        /// <summary>
        /// Second method that start the service, only called from the global initialization 
        /// </summary>
        /// <param name="callback"></param>
        public virtual void Initialize(Action<bool, int, int, string> callback)
        {
            try
            {
                CacheTypeHudElements();

            }
            catch (Exception exception)
            {
                callback(false, 25, 2, exception.Message);
            }

            // Loading is synchronous, so on success the flag is already true here. The coroutine
            // then calls the callback before StartCoroutine returns, without waiting a frame.
            // After a caught failure the callback has already reported false, and this coroutine
            // keeps polling.
            StartCoroutine(WaitUntilHudElementCacheIsReady(callback));
        }

        /// <summary>
        /// Callback to notify that this servie is rearly to work
        /// </summary>
        /// <param name="result"></param>
        /// <param name="groupError"></param>
        /// <param name="errorCode"></param>
        /// <param name="resultMessage"></param>
        protected virtual void InitializationCallback(bool result, int groupError, int errorCode, string resultMessage)
        {
            _IsServiceReady = result;
        }

        /// <summary>
        /// this job to check if the service still waitting the cache load to be ready, when ready return the callback
        /// </summary>
        /// <param name="callback"></param>
        /// <returns></returns>
        private IEnumerator WaitUntilHudElementCacheIsReady(Action<bool, int, int, string> callback)
        {
            // One WaitForSeconds instance is reused for every poll instead of allocating per loop.
            WaitForSeconds waitTime = new WaitForSeconds(0.1f);

            while (!HUDElementsCacheReady)
            {
                yield return waitTime;
            }

            callback(true, 0, 0, "Service Ready");
        }

        /// <summary>
        /// Here start the base process to change screens and popup
        /// </summary>
        public virtual void ChangeScreen(string trigger)
        {
            ChangeScreen(trigger, null, null);
        }
        public virtual void ChangeScreen(string trigger, object screenData)
        {
            ChangeScreen(trigger, screenData, null);
        }
        public virtual void ChangeScreen(string trigger, object screenData, Func<string, bool> signalCallback)
        {
            // The callback left by the previous ChangeScreen acts as a gate. It sees the trigger,
            // and only a true result lets the change through. With no callback, every trigger
            // passes.
            bool evaluateScreenChange = true;
            if (m_signalCallback != null)
            {
                evaluateScreenChange = m_signalCallback(trigger);
            }

            if (evaluateScreenChange)
            {
                // The callback and data are replaced before the registry lookup. An unknown
                // trigger then throws KeyNotFoundException in ResolveScreenChange with these
                // already overwritten.
                m_signalCallback = signalCallback;
                currentScreenData = screenData;
                ResolveScreenChange(trigger);
            }
        }

        /// <summary>
        /// Internal method to evalue the current state and the next state
        /// trigger: this is the param that told to the state machine the next state
        /// </summary>
        /// <param name="trigger"></param>
        protected virtual void ResolveScreenChange(string trigger)
        {
            // Throws KeyNotFoundException when the trigger has no screen id in the GUI manager
            // file.
            ProxyScreen nextScreen = screenRegistry[trigger];
            ProxyScreen currentScreen = m_currentScreen;
            if (currentScreen != nextScreen)
            {
                if (currentScreen != null)
                {
                    List<string> destroyedScreens = new List<string>();
                    currentScreen.HideScreen();


                    // Only non-static sub screens are destroyed; static ones stay in m_screens and
                    // are reused the next time this proxy is shown.
                    foreach (KeyValuePair<string, AbstractHScreen> it in currentScreen.m_screens)
                    {
                        if (it.Value != null && !it.Value.StaticScreen)
                        {
                            GameObject screenGameObject = it.Value.gameObject;
                            // Deactivated first because Destroy only takes effect at the end of
                            // the frame; this hides the object at once.
                            screenGameObject.SetActive(false);
                            UnityEngine.Object.Destroy(screenGameObject);
                            destroyedScreens.Add(it.Key);
                        }

                    }

                    // Removal runs after the loop because changing a dictionary while enumerating
                    // it throws InvalidOperationException.
                    foreach (string subscreen in destroyedScreens)
                    {
                        currentScreen.m_screens.Remove(subscreen);
                    }

                    destroyedScreens.Clear();
                    destroyedScreens = null;
                }
                // Assigned before ShowScreen so that CurrentScreen already returns the new screen
                // during its show.
                m_currentScreen = nextScreen;


                nextScreen.ShowScreen(currentScreenData);
                nextScreen.Positionate(Monitors);

                SetMonitorBackgrounds(nextScreen.MustShowMonitorBackground());
            }
            else
            {
                // Same trigger as the current screen: it is shown again with the new data, and
                // nothing is hidden or destroyed.
                currentScreen.ShowScreen(currentScreenData);
                SetMonitorBackgrounds(currentScreen.MustShowMonitorBackground());
            }
        }

        /// <summary>
        /// Close all the popup open, ordered by a stack to allow go to to the last popup
        /// </summary>
        public virtual void CloseAllPopups()
        {
            _CloseAllPopups();

            // Brings back the screen that ShowPopup may have sent back with hideScreenOnShow.
            if (CurrentScreen != null)
                CurrentScreen.GoFront();
        }

        private void _CloseAllPopups()
        {
            // The body runs at least once. Pop on an empty stack throws InvalidOperationException,
            // which is swallowed here along with any exception from Close. Afterwards currentPopup
            // still holds the last popup that was closed.
            do
            {
                try
                {
                    currentPopup = popupStack.Pop();
                    if (currentPopup != null)
                        currentPopup.Close();
                }
                catch (System.Exception)
                {
                }

            } while (popupStack.Count > 0);
        }

        /// <summary>
        /// Close last popup open, ordered by a stack to allow go to to the last popup
        /// </summary>
        public virtual void CloseLastPopup()
        {
            _CloseLastPopup();

            // The screen comes forward only when no popup remains.
            if (popupStack.Count == 0)
            {
                if (CurrentScreen != null)
                    CurrentScreen.GoFront();
            }
        }

        private void _CloseLastPopup()
        {
            if (popupStack.Count == 0)
                return;

            //Close Current Popup and Strack Pop
            currentPopup = popupStack.Pop();
            if (currentPopup != null)
                currentPopup.Close();

            // Get new on Collection to set on Front, (peek when popup become last visible popup)
            if (popupStack.Count > 0)
            {
                // The new top popup regains front position and focus.
                currentPopup = popupStack.Peek();
                currentPopup.GoFront();
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(currentPopup.firtSelectedObject);
            }
        }

        /// <summary>
        /// property the current screen callback
        /// </summary>
        public virtual void EvaluatePopupSignal(string trigger)
        {
            // The trigger is ignored; every popup is closed.
            CloseAllPopups();
        }

        /// <summary>
        /// generic method to notice a message to the current screen
        /// </summary>
        /// <param name="message"></param>
        public virtual void ShowMessage(IHUDMessage message)
        {

            if (m_currentScreen != null)
                m_currentScreen.ShowMessage(message);
        }

        public virtual void ShowMessage(string message)
        {
            if (m_currentScreen != null)
                m_currentScreen.ShowMessage(message);
        }

        public void ShowMessage()
        {
            if (m_currentScreen != null)
                m_currentScreen.ShowMessage();
        }
        public void HideMessage()
        {
            if (m_currentScreen != null)
                m_currentScreen.HideMessage();
        }

        /// <summary>
        /// THis method open Popup and Set POPUP_CLOSE_MODE as NONE (Cloasing only Top Popup in Pile)
        /// </summary>
        /// <param name="data"> Abstract Class with Information of the Popup that will be use to display the popup, this data depends of the concret popup prefabricated</param>
        /// <returns>abstract class with the popup to map diferent type of panel in the same method using abstract class for the type IPopupPanel</returns>
        public virtual IPopupPanel ShowPopup(IPopupData data)
        {
            return ShowPopup(data, GetDefaultPopupPrefabKey(), null, POPUP_CLOSE_MODE.NONE);
        }

        public virtual IPopupPanel ShowPopup(IPopupData data, string prefabKey)
        {
            return ShowPopup(data, prefabKey, null, POPUP_CLOSE_MODE.NONE);
        }

        /// <summary>
        /// This tke a string(boolean convert to string) as parameter to send the response to maybe a panel
        /// in the trigger side this trigger has to be evaluate to mach with the options in the buttons and act in consecuense, the baseclass are totally independent to the trigger resource behavior
        /// so is the same error processor, noti matters who adn whom launch the error, only the method who do that.
        /// </summary>
        /// <param name="data"></param>
        /// <param name="signalCallback"></param>
        /// <returns></returns>
        public virtual IPopupPanel ShowPopup(IPopupData data, Func<string, bool> signalCallback)
        {
            return ShowPopup(data, GetDefaultPopupPrefabKey(), signalCallback, POPUP_CLOSE_MODE.NONE);
        }
        /// <summary>
        /// THis method allows set de POPUP_CLOSE_MODE (Close only Top, or Close ALL Popups in Pile)
        /// </summary>
        /// <param name="data"></param>
        /// <param name="closeStackedPopups"></param>
        /// <returns>abstract class with the popup to map diferent type of panel in the same method using abstract class for the type IPopupPanel</returns>
        public virtual IPopupPanel ShowPopup(IPopupData data, POPUP_CLOSE_MODE closeStackedPopups)
        {
            return ShowPopup(data, GetDefaultPopupPrefabKey(), null, closeStackedPopups);
        }

        public virtual IPopupPanel ShowPopup(IPopupData data, string prefabKey, POPUP_CLOSE_MODE closeStackedPopups)
        {
            return ShowPopup(data, prefabKey, null, closeStackedPopups);
        }

        public virtual IPopupPanel ShowPopup(IPopupData data, Func<string, bool> signalCallback, POPUP_CLOSE_MODE closeStackedPopups)
        {
            return ShowPopup(data, GetDefaultPopupPrefabKey(), signalCallback, closeStackedPopups);
        }
        /// <summary>
        /// Shows a popup with the specified Prefab POPUP, closing only the Top popup in Pile
        /// </summary>
        /// <param name="data"></param>
        /// <param name="prefabKey"></param>
        /// <param name="signalCallback"></param>
        /// <returns>abstract class with the popup to map diferent type of panel in the same method using abstract class for the type IPopupPanel</returns>
        public virtual IPopupPanel ShowPopup(IPopupData data, string prefabKey, Func<string, bool> signalCallback)
        {
            return ShowPopup(data, prefabKey, signalCallback, POPUP_CLOSE_MODE.NONE);
        }
        /// <summary>
        /// finaly this method are the concrete implementation of modify the screen and the popup, what are depcrecate is this hint
        /// and the VR doesnt need skip it
        /// </summary>
        /// <param name="data"></param>
        /// <param name="prefabKey"></param>
        /// <param name="closeStackedPopups"></param>
        /// <returns></returns>
        public virtual IPopupPanel ShowPopup(IPopupData data, string prefabKey, Func<string, bool> signalCallback, POPUP_CLOSE_MODE closeStackedPopups)
        {
            // Throws KeyNotFoundException for a key not listed under popups, so the null check
            // only covers a registered null.
            ProxyPopup proxyPopup = popupRegistry[prefabKey];
            if (proxyPopup != null)
            {
                // Defaults to the main monitor's index, or 0 when there is no main monitor.
                int monitor = GetMonitorIndex(m_MainMonitor);
                if (data.defaultMonitor == false)
                {
                    monitor = data.numMonitorContainer;
                }

                //Hide current screen
                if (CurrentScreen != null && data.hideScreenOnShow)
                {
                    CurrentScreen.GoBack();
                }

                // NONE keeps the stack and sends the current popup back. LAST closes only the top
                // popup. Any other mode closes every stacked popup.
                if (closeStackedPopups == POPUP_CLOSE_MODE.NONE)
                {
                    //Hide current popup
                    if (currentPopup != null)
                    {
                        currentPopup.GoBack();
                    }
                }
                else if (closeStackedPopups == POPUP_CLOSE_MODE.LAST)
                {
                    _CloseLastPopup();
                   
                }
                else
                {
                    _CloseAllPopups();
                }
                
                //Add new popup in stack
                popupStack.Push(proxyPopup);


                IPopupPanel popup = proxyPopup.popupPanel;
                // Popups flagged for VR are not moved under a monitor.
                if (!data.ShowInVR)
                {
                    PositionateInMonitor(((MonoBehaviour)popup).transform, monitor, Monitors);
                }
                proxyPopup.Show(data, signalCallback);
                UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(proxyPopup.firtSelectedObject);

                proxyPopup.GoFront();

                currentPopup = proxyPopup;
            }
            // The data is destroyed after Show, so popups must take what they need during Show.
            // Destroy is deferred to the end of the frame. Callers must not reuse a data object
            // across ShowPopup calls.
            UnityEngine.Object.Destroy((UnityEngine.Object)(data as ScriptableObject));

            return proxyPopup.popupPanel;
        }

        public virtual IPopupPanel ShowConfigurationNoAvailablePopup()
        {
            // Created as a ScriptableObject because ShowPopup destroys its data afterwards.
            PopUpData noConfigurationPopupData = ScriptableObject.CreateInstance<PopUpData>();
            noConfigurationPopupData.title = "hud_not_available_title";
            noConfigurationPopupData.message = "hud_not_available";
            noConfigurationPopupData.closeAt = 5f;
            noConfigurationPopupData.hideScreenOnShow = false;
            noConfigurationPopupData.autoClose = true;

            // LAST replaces whatever popup is on top instead of stacking over it.
            return ShowPopup(noConfigurationPopupData, "DefaultBlockSmallPopupPrefab", POPUP_CLOSE_MODE.LAST);
        }

        public GameObject CreateScreen(string prefabName)
        {
            bool isVRActive = globalVrService.IsVR();

            GameObject parent = CreatePrefab(prefabName);

            var screen = parent.GetComponent<AbstractHScreen>();
            // VR-only screens are discarded outside VR and null is returned, so callers must
            // handle a null result.
            if (screen != null && (screen.IsVRScreen && !isVRActive))
            {
                UnityEngine.Object.Destroy(parent);
                parent = null;
            }

            return parent;
        }

        public GameObject CreatePrefab(string prefabName)
        {
            // Resolves through the scene GUI container once SubscribeSceneGUI has been called,
            // otherwise through the injected one.
            return Container.InstantiatePrefabResource(prefabName);
        }

        public virtual HWidget CreateHUDElement(string type, GameObject parent)
        {

            UnityEngine.Object loadedObject;

            // Error group 25 is the same group Initialize reports on a failed cache load, with
            // code 1 for an unknown type.
            if (!TypeHudElementsCache.TryGetValue(type, out loadedObject))
            {
                string errorMessageDetail = "Type [" + type + "] doesn't exists in definition map file";
                throw new SMKException(25,
                                        1,
                                        errorMessageDetail);
            }

            GameObject loadedGameObject = (GameObject)loadedObject;


            GameObject childObject = HUDTools.AddChild(parent, loadedGameObject);
            // Injection runs after AddChild so that the child's components receive their
            // dependencies.
            Container.InjectGameObject(childObject, true);

            return childObject.GetComponent<HWidget>();
        }

        /// <summary>
        /// Concret clses only has to call this method to recollect any element instantiated on the HUD screen, the flow of HUD always instntiate an empty object
        /// under a HUD elelemnt so how are always empty, we only need de paretn and itearte all child and free the memory
        /// </summary>
        /// <param name="parent"></param>
        public void DestroyHUDElement(GameObject parent)
        {
            HUDTools.DestroyChildren(parent.transform);
        }

        #region Monobehaviour Methods

        protected void Awake()
        {
            animDefinitions = new Dictionary<string, IAnimDefinition>();
        }

        private void SetMonitorSettings(InputEventData inputEventData)
        {
            // Built fresh each press, since ShowPopup destroys the data.
            MonitorSettingsPopupData monitorPopupData = ScriptableObject.CreateInstance<MonitorSettingsPopupData>();
            monitorPopupData.title = "Monitor settings";
            monitorPopupData.hideScreenOnShow = false;
            // With defaultMonitor false, numMonitorContainer is used, and that is set to the main
            // monitor's index.
            monitorPopupData.defaultMonitor = false;
            monitorPopupData.numMonitorContainer = GetMonitorIndex(m_MainMonitor);
            monitorPopupData.autoClose = false;
            monitorPopupData.buttons = 3;
            ShowPopup(monitorPopupData, "MonitorSettingsPrefab", POPUP_CLOSE_MODE.LAST);
        }


        /// <summary>
        /// Returns the monitor's Id, which equals its list position because CalculateMonitors sets
        /// Id to the loop index. Returns 0 for null or an unknown monitor.
        /// </summary>
        protected int GetMonitorIndex(HUDMonitor monitor)
        {
            foreach (HUDMonitor item in Monitors)
            {
                if (item == monitor)
                {
                    return item.Id;
                }
            }
            return 0;
        }


        #endregion

        #region General GUIManager Parse

        protected void CacheTypeHudElements()
        {



            // Distinct values so that each prefab is loaded once, even when several type keys
            // share it.
            string[] typeElements = _typeHudElementMap
                .Select(item => item.value)
                .Distinct().ToArray();

            _PrefabNameToType = new Dictionary<string, List<string>>(_typeHudElementMap.Count);

            for (int itemId = 0; itemId < _typeHudElementMap.Count; itemId++)
            {
                // A type key is registered only under the first prefab it maps to; later entries
                // for the same key are skipped. Example: (A,"X"), (A,"Y") leaves A mapped only to
                // X.
                if (!_PrefabNameToType.Values.Any(list => list.Contains(_typeHudElementMap[itemId].key)))
                {

                    string prefabName = _typeHudElementMap[itemId].value;
                    int dotIndex = prefabName.IndexOf('.');
                    string prefabFileName = null;

                    if (dotIndex >= 0)
                    {
                        prefabFileName = prefabName.Substring(0, dotIndex);
                    }
                    else
                    {
                        prefabFileName = prefabName;
                    }

                    if (_PrefabNameToType.ContainsKey(prefabFileName))
                    {
                        _PrefabNameToType[prefabFileName].Add(_typeHudElementMap[itemId].key);
                    }
                    else
                    {

                        List<string> typeCollection = new List<string>(3);
                        typeCollection.Add(_typeHudElementMap[itemId].key);
                        _PrefabNameToType.Add(prefabFileName, typeCollection);

                    }

                }
            }

            BundleServiceOnLoad(typeElements);
        }

        private void BundleServiceOnLoad(string[] prefabsNames)
        {

            _TypeHudElementsCache = new Dictionary<string, UnityEngine.Object>(prefabsNames.Length);
            for (int itemId = 0; itemId < prefabsNames.Length; itemId++)
            {
                UnityEngine.Object item = null;

                item = Resources.Load<UnityEngine.Object>(prefabsNames[itemId]);

                // The lookup key is the loaded asset's own name, while keys were built from the
                // text before the first dot of each map value. A value must therefore carry no
                // folder prefix, or its name will not match. Example: "Gauge.prefab" is keyed as
                // "Gauge", and Resources.Load of "Gauge.prefab" must yield an asset named "Gauge".
                var typeCollection = _PrefabNameToType[item.name];


                for (int typeId = 0; typeId < typeCollection.Count; typeId++)
                {                    
                    var type = typeCollection[typeId];
                    // Assigned through the indexer so that a type reached twice overwrites instead
                    // of throwing.
                    _TypeHudElementsCache[type] = item;
                    string msg = string.Format("GameObject {0} mapped to {1}", item.name, StringUtils.RemoveNamespaceFromClassName(type));
                    logger.Log(logTag, msg);
                }


            }
            // Set only after every prefab has loaded. If CacheTypeHudElements throws first, this
            // stays false and the polling coroutine never reports.
            HUDElementsCacheReady = true;



        }


        /// <summary>
        /// This Init the configuration file
        /// </summary>
        /// <param name="file">file name</param>
        protected void ParseGUIManagerConfig(string file)
        {
            if (string.IsNullOrEmpty(file))
                return;

            TextAsset guimanagerFile = Resources.Load<TextAsset>(file);
            // Replaces the dictionary created in Awake. With no file name, the early return keeps
            // that empty one and leaves the registries null.
            animDefinitions = new Dictionary<string, IAnimDefinition>();

            // Xml Properties
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(guimanagerFile.text);


            XmlNodeList geometrics = xmlDocument.SelectNodes("/guimanager/screens/screen");
            screenRegistry = new Dictionary<string, ProxyScreen>(geometrics.Count);
            for (int i = 0; i < geometrics.Count; i++)
            {
                XmlNode node = geometrics.Item(i);
                // Prefab names are split on commas without trimming, so spaces stay part of the
                // names.
                ProxyScreen proxyScreen = new ProxyScreen(this, node.Attributes["prefabs"].Value.Split(','));
                // Add throws ArgumentException on a duplicate screen id; popups and animations
                // behave the same.
                screenRegistry.Add(node.Attributes["id"].Value, proxyScreen);
            }


            XmlNodeList xatlases = xmlDocument.SelectNodes("/guimanager/atlases/atlas");
            atlasRegistry = new Dictionary<string, ProxyAtlas>(xatlases.Count);


            XmlNodeList xpopups = xmlDocument.SelectNodes("/guimanager/popups/popup");
            popupRegistry = new Dictionary<string, ProxyPopup>(xpopups.Count);
            for (int i = 0; i < xpopups.Count; i++)
            {
                XmlNode node = xpopups.Item(i);
                popupRegistry.Add(node.Attributes["id"].Value, new ProxyPopup(this, node.Attributes["prefab"].Value));
            }

            // Fill In atlas Cache with sprites
            CreateAtlasCache(xatlases);

            // Relative to the document node, so it selects the same nodes as an absolute path.
            XmlNodeList xanims = xmlDocument.SelectNodes("guimanager/anims/anim");
            for (int i = 0; i < xanims.Count; i++)
            {
                XmlNode node = xanims.Item(i);
                AnimDefinition def = new AnimDefinition();
                def.atlas = node.Attributes["atlas"].Value;
                def.spritePrefix = node.Attributes["prefix"].Value;
                // Int32.Parse and float.Parse use the current culture and throw on malformed
                // values. Enum.Parse is case-sensitive and throws on an unknown mode name.
                def.minValue = Int32.Parse(node.Attributes["minValue"].Value);
                def.maxValue = Int32.Parse(node.Attributes["maxValue"].Value);
                def.frameSeconds = float.Parse(node.Attributes["duration"].Value);
                def.playbackType = (ANIM_PLAYBACK_MODE)Enum.Parse(typeof(ANIM_PLAYBACK_MODE), node.Attributes["mode"].Value);
                animDefinitions.Add(node.Attributes["name"].Value, def);
            }

            // The asset is unloaded only after its text has been parsed.
            Resources.UnloadAsset(guimanagerFile);
        }

        protected void ParseMonitorsConfig()
        {
            // Depends on numMonitors already being set from the HUD configuration.
            monitorDB = HMonitorContainer.LoadConfigFile(Application.dataPath + "/configuration/data/ConfigurationMonitors.xml", numMonitors);
            monitorsConfiguration = new Dictionary<string, HMonitor>();
            foreach (HMonitor monitor in monitorDB.Monitors)
            {
                // Add throws on a duplicate monitor id.
                monitorsConfiguration.Add(monitor.id, monitor);
            }
        }


        protected void ReleaseAtlas()
        {
            if (atlasRegistry == null)
                return;

            for (int it = 0; it < atlasRegistry.Values.Count; it++)
            {
                atlasRegistry.Values.ElementAt(it).Release();
            }
        }
        #endregion

        /// <summary>
        /// changes the current background to a new material
        /// </summary>
        /// <param name="materialName">material name to set as a background</param>
        protected void SetMonitorBackgroundLayers(string materialName)
        {
            // The main monitor keeps its own background and is skipped.
            foreach (HUDMonitor item in Monitors)
            {
                if (m_MainMonitor != item)
                {
                    item.ActivateBackgroundLayers(materialName);
                }
            }
        }
        /// <summary>
        /// puts visible or not invisible a background.
        /// </summary>
        /// <param name="visible">if the monitor is visible or not</param>
        protected void SetMonitorBackgrounds(bool visible)
        {
            // The main monitor shows Active and the others Passive; every monitor goes Blank when
            // backgrounds are hidden.
            foreach (HUDMonitor item in Monitors)
            {
                if (m_MainMonitor != item)
                {
                    if (visible)
                        item.setBackground(BackgroundStates.Passive);
                    else
                        item.setBackground(BackgroundStates.Blank);
                }
                else
                {
                    if (visible)
                        item.setBackground(BackgroundStates.Active);
                    else
                        item.setBackground(BackgroundStates.Blank);
                }
            }
        }



        /// <summary>
        /// Release memory on Destroy Behaviour
        /// </summary>
        protected virtual void OnDisable()
        {
            ReleaseAtlas();

            // input is checked because this can run when injection has not happened.
            if (input != null)
                input.UnsubscribeButtonPressed(SetMonitorSettings, actionMonitorSettings);
        }

        #region Monitors Methods
        /// <summary>
        /// Method that set all the monitors, defining size, dpi and position depending on the resolution and kind of monitors
        /// </summary>
        protected bool CalculateMonitors()
        {
            // Loaded again with the same VR-based path choice used in PreInitialization.
            var hudScreenConfiguration = GetConfiguration();

            GameObject monitorPrefab = globalCameraService.IsMultiDisplay() ? mdMonitorPrefab : oldMonitorPrefab;
            AddInputModule();
            // Monitors are laid out left to right. Each one starts where the previous one ended.
            // Example: widths of 1920 give x offsets 0, 1920 and 3840.
            float accumX = 0.0f;

            for (int i = 0; i < hudScreenConfiguration.hudPositions.Count; i++)
            {
                GameObject go = container.InstantiatePrefab(monitorPrefab);

                if (go != null)
                {
                    go.transform.position = HUDMainCamera.gameObject.transform.position;
                    go.transform.rotation = Quaternion.identity;
                    go.transform.SetParent(transform);
                    if (globalCameraService.IsMultiDisplay())
                    {
                        globalCameraService.SetDisplay(go.GetComponent<Camera>(), hudScreenConfiguration.hudPositions[i]);
                        globalCameraService.SetDisplay(go.GetComponent<Canvas>(), hudScreenConfiguration.hudPositions[i]);
                        globalCameraService.SetViewportRect(go.GetComponent<Camera>(), hudScreenConfiguration.hudPositions[i], false);
                    }


                    RectTransform rectTransform = go.GetComponent<RectTransform>();
                    go.name = "Monitor " + i;


                    HUDMonitor monitor = go.GetComponent<HUDMonitor>();
                    monitor.Id = i;
                    monitor.m_localPosition = new Vector3(accumX, 0.0f, 0.0f);

                    // Anchored to the left edge and stretched vertically; the width comes only
                    // from sizeDelta.x.
                    rectTransform.anchorMax = new Vector2(0, 1f);
                    rectTransform.anchorMin = Vector2.zero;
                    rectTransform.sizeDelta = new Vector2(globalCameraService.Width(hudScreenConfiguration.hudPositions[i]), 0);

                    //Everything depends on anchors
                    rectTransform.localPosition = new Vector3(accumX, 0.0f);
                    rectTransform.localScale = Vector3.one;
                    rectTransform.anchoredPosition = new Vector2(accumX, 0.0f);

                    Monitors.Add(monitor);

                    accumX += globalCameraService.Width(hudScreenConfiguration.hudPositions[i]);

                    // The Center position becomes the main monitor; with several, the last one
                    // wins. With none, m_MainMonitor stays null and GetMonitorIndex yields 0.
                    if (hudScreenConfiguration.hudPositions[i] == ScreenConfiguration.ScreenPosition.Center)//In portrait mode the monitor which shows the background is the middle one
                    {
                        m_MainMonitor = monitor;
                        monitor.setBackground(BackgroundStates.Active);
                    }
                    else
                    {
                        monitor.setBackground(BackgroundStates.Passive);
                    }


                }
                else
                {
                    // Stops at the first failed instantiation. Monitors already added stay in the
                    // list.
                    return false;
                }
            }
            return true;

        }

        private void AddInputModule()
        {
            // Requires an EventSystem among the children. The module is injected after it is
            // added.
            var eventSystem = GetComponentInChildren<UnityEngine.EventSystems.EventSystem>();
            GameObject inputModule = eventSystem.gameObject;
            if (configuration.ProductModel.IsPI)
                inputModule.AddComponent<UnityEngine.EventSystems.StandaloneInputModule>();
            else
                inputModule.AddComponent<BabelInputModule>();
            container.InjectGameObject(inputModule);
        }

        public void setConfigurationMonitor(int monitor)
        {
            HUDMonitor hMonitor = Monitors[monitor];
            RectTransform rect = hMonitor.gameObject.GetComponent<RectTransform>();
            // Position is the base layout position plus the offset, and scale is one plus the
            // scale offset. Example: an offset scale of 0.1 gives 1.1.
            rect.localPosition = new Vector3(hMonitor.m_localPosition.x + hMonitor.m_offsetPosition.x, hMonitor.m_localPosition.y + hMonitor.m_offsetPosition.y, 0.0f);
            rect.localScale = new Vector3(1.0f + hMonitor.m_offsetScale.x, 1.0f + hMonitor.m_offsetScale.y, 1.0f);
        }

        public void resetConfigurationMonitor(int monitor)
        {
            HUDMonitor hMonitor = Monitors[monitor];
            RectTransform rect = hMonitor.gameObject.GetComponent<RectTransform>();
            // Configurations are keyed by the monitor index as text; monitor 2 reads "2".
            // float.Parse uses the current culture, so the decimal separator must match it.
            hMonitor.m_offsetPosition = new Vector3(float.Parse(monitorsConfiguration["" + monitor].posX), float.Parse(monitorsConfiguration["" + monitor].posY), 0.0f);
            hMonitor.m_offsetScale = new Vector3(float.Parse(monitorsConfiguration["" + monitor].scaleX), float.Parse(monitorsConfiguration["" + monitor].scaleY), 0.0f);
            rect.localPosition = new Vector3(hMonitor.m_localPosition.x + hMonitor.m_offsetPosition.x, hMonitor.m_localPosition.y + hMonitor.m_offsetPosition.y, hMonitor.m_localPosition.z);
            rect.localScale = new Vector3(hMonitor.m_offsetScale.x + 1.0f, hMonitor.m_offsetScale.y + 1.0f, 1.0f);
            rect.anchoredPosition = new Vector2(hMonitor.m_localPosition.x + hMonitor.m_offsetPosition.x, hMonitor.m_localPosition.y + hMonitor.m_offsetPosition.y);
        }

        /// <summary>
        /// Positioning a element in a monitor, prepare the instance of an element to be in this monitor
        /// </summary>
        /// <param name="t">object pretend set in a monitor</param>
        /// <param name="monitor">monitor asigned to set his parent</param>
        public static void PositionateInMonitor(Transform t, int monitor, List<HUDMonitor> monitors)
        {
            // With one monitor, everything goes to monitor 0 whatever index is asked for.
            int monitorId = ((monitors.Count > 1) ? monitor : 0);

            RectTransform rect = t.GetComponent<RectTransform>();
            if (rect != null)
            {
                // Stretches the element to fill its parent monitor. SetParent with false keeps
                // these local values instead of recomputing them from world position.
                rect.anchorMax = Vector2.one;
                rect.anchorMin = Vector2.zero;
                rect.sizeDelta = Vector2.zero;
                rect.localPosition = Vector3.zero;
                rect.localScale = Vector3.one;
                rect.anchoredPosition = Vector2.zero;

            }

            HUDMonitor hMonitor = monitors[monitorId];
            t.SetParent(hMonitor.transform, false);

        }

        #endregion


    }
}
