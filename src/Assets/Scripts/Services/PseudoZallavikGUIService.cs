using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using TellaDor.Configuration;
using TellaDor.HUD;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TellaDor.Services
{
    /// <summary>
    /// GUI service of the product: the states of its screen machine and its popups are those of the product's GUI
    /// manager configuration (ProductModel.ProductGUIManagerConfig), which the base reads; each screen is made of its
    /// Resources prefabs. The HUD messages shown are kept and logged, so the progress of the loading can be followed.
    /// </summary>
    public class PseudoZallavikGUIService : TellaDorGUIService
    {
        public const string SPLASH_SCREEN = "SplashScreen";
        public const string EMPTY_SCREEN = "EmptyScreen";

        public const string DEFAULT_POPUP = "DefaultPopupPrefab";

        private const int GUI_ERROR_GROUP = 25;
        private const int HUD_CONFIGURATION_NOT_FOUND = 3;
        private const int GUI_MANAGER_CONFIGURATION_NOT_FOUND = 4;

        private readonly List<IHUDMessage> shownMessages = new List<IHUDMessage>();

        /// <summary>
        /// The HUD messages shown, oldest first.
        /// </summary>
        public IList<IHUDMessage> ShownMessages
        {
            get { return shownMessages.AsReadOnly(); }
        }

        /// <summary>
        /// The HUD message shown last (null when none was).
        /// </summary>
        public IHUDMessage LastMessage
        {
            get { return shownMessages.Count > 0 ? shownMessages[shownMessages.Count - 1] : null; }
        }

        #region Initialization

        public override void GlobalInitialization()
        {
            PrepareUIRoot();

            string missing = FindMissingConfiguration();
            if (missing != null)
            {
                logger.LogError(logTag, missing);
                InitializationCallback(false, GUI_ERROR_GROUP, missing.StartsWith("HUD") ? HUD_CONFIGURATION_NOT_FOUND : GUI_MANAGER_CONFIGURATION_NOT_FOUND, missing);
                return;
            }

            base.GlobalInitialization();
        }

        /// <summary>
        /// The service is ready when the HUD elements are cached and its monitors are made (they are made when the
        /// global camera service is ready, which can be later).
        /// </summary>
        protected override void InitializationCallback(bool result, int groupCode, int errorCode, string resultMessage)
        {
            if (result && Monitors.Count == 0)
            {
                StartCoroutine(WaitForMonitors(groupCode, errorCode, resultMessage));
                return;
            }

            if (result)
            {
                ActivateMonitors();
                logger.Log(logTag, string.Format("GUI ready: {0} monitor(s), {1} screen(s), {2} popup(s)", Monitors.Count, screenRegistry.Count, popupRegistry.Count));
            }

            base.InitializationCallback(result, groupCode, errorCode, resultMessage);
        }

        private IEnumerator WaitForMonitors(int groupCode, int errorCode, string resultMessage)
        {
            logger.Log(logTag, "Waiting for the global camera service to make the HUD monitors");

            while (Monitors.Count == 0)
            {
                yield return null;
            }

            InitializationCallback(true, groupCode, errorCode, resultMessage);
        }

        /// <summary>
        /// What the prefab of the service holds: the HUD camera, the event system and the monitor prefabs.
        /// What is not there is made here.
        /// </summary>
        private void PrepareUIRoot()
        {
            if (HUDMainCamera == null)
            {
                logger.LogWarning(logTag, "No HUD camera set: one is made");
                HUDMainCamera = new GameObject("HUDCamera").AddComponent<Camera>();
                HUDMainCamera.transform.SetParent(transform, false);
            }

            if (GetComponentInChildren<EventSystem>(true) == null)
            {
                logger.LogWarning(logTag, "No event system under the GUI root: one is made");
                GameObject eventSystem = new GameObject("EventSystem");
                eventSystem.transform.SetParent(transform, false);
                eventSystem.AddComponent<EventSystem>();
            }

            if (mdMonitorPrefab == null || oldMonitorPrefab == null)
            {
                logger.LogWarning(logTag, "Monitor prefab not set: a plain monitor is made");
                GameObject monitorPrefab = CreatePlainMonitorPrefab();
                if (mdMonitorPrefab == null)
                    mdMonitorPrefab = monitorPrefab;
                if (oldMonitorPrefab == null)
                    oldMonitorPrefab = monitorPrefab;
            }
        }

        /// <summary>
        /// A monitor: a canvas with its camera (for multi display) and a raycaster. Kept inactive under the GUI root
        /// as the prefab of the monitors; each copy is activated when the service is ready.
        /// </summary>
        private GameObject CreatePlainMonitorPrefab()
        {
            GameObject monitor = new GameObject("Monitor");
            monitor.SetActive(false);
            monitor.transform.SetParent(transform, false);
            monitor.AddComponent<RectTransform>();
            monitor.AddComponent<Camera>();
            monitor.AddComponent<Canvas>();
            monitor.AddComponent<GraphicRaycaster>();
            monitor.AddComponent<HUDMonitor>();
            return monitor;
        }

        private void ActivateMonitors()
        {
            foreach (HUDMonitor monitor in Monitors)
            {
                if (monitor != null && !monitor.gameObject.activeSelf)
                {
                    monitor.gameObject.SetActive(true);
                }
            }
        }

        /// <summary>
        /// The assets the base initialization reads from Resources without checking: the HUD positions and the GUI
        /// manager configuration. Returns what is missing, or null.
        /// </summary>
        private string FindMissingConfiguration()
        {
            IProductModel product = Configuration.ProductModel;

            string hudPositions = globalVrService.IsVR() ? product.HudPositionConfigurationVR : product.HudPositionConfiguration;
            HudScreenConfiguration hudConfiguration = string.IsNullOrEmpty(hudPositions) ? null : Resources.Load<HudScreenConfiguration>(hudPositions);
            if (hudConfiguration == null || hudConfiguration.hudPositions.Count == 0)
            {
                return string.Format("HUD positions [{0}] not found in Resources (or without positions)", hudPositions);
            }

            string guiManagerConfig = product.ProductGUIManagerConfig;
            if (string.IsNullOrEmpty(guiManagerConfig) || Resources.Load<TextAsset>(guiManagerConfig) == null)
            {
                return string.Format("GUI manager configuration [{0}] not found in Resources", guiManagerConfig);
            }

            return null;
        }

        #endregion

        #region State machine definition

        public override string GetSplashScreenName()
        {
            return SPLASH_SCREEN;
        }

        public override string GetNullScreenName()
        {
            return EMPTY_SCREEN;
        }

        public override string GetDefaultPopupPrefabKey()
        {
            return DEFAULT_POPUP;
        }

        /// <summary>
        /// The states are those that the base read from the GUI manager configuration.
        /// </summary>
        public override void ConfigureStateMachine()
        {
            logger.Log(logTag, string.Format("GUI states: screens [{0}], popups [{1}]", string.Join(", ", screenRegistry.Keys), string.Join(", ", popupRegistry.Keys)));
        }

        public override ProxyScreen GetInitialScreenState()
        {
            return GetScreenState(GetSplashScreenName());
        }

        public override ProxyScreen GetNullScreenState()
        {
            return GetScreenState(GetNullScreenName());
        }

        private ProxyScreen GetScreenState(string screen)
        {
            ProxyScreen state = null;
            if (screenRegistry != null)
                screenRegistry.TryGetValue(screen, out state);
            return state;
        }

        /// <summary>
        /// Goes to the empty screen: the current one is hidden (and destroyed when it is not static).
        /// </summary>
        public override void HideAllScreens()
        {
            if (m_currentScreen == null || m_currentScreen == GetNullScreenState())
                return;

            m_signalCallback = null;
            currentScreenData = null;
            ResolveScreenChange(GetNullScreenName());
        }

        protected override void ResolveScreenChange(string trigger)
        {
            if (screenRegistry == null || !screenRegistry.ContainsKey(trigger))
            {
                logger.LogError(logTag, string.Format("Screen [{0}] is not a state of the GUI", trigger));
                return;
            }

            logger.Log(logTag, string.Format("Screen [{0}]", trigger));
            ActivateMonitors();
            base.ResolveScreenChange(trigger);
        }

        #endregion

        #region Screens and popups

        /// <summary>
        /// Lets the UI be used with mouse and keyboard (training manager): a standalone input module takes the
        /// place of the others of the event system.
        /// </summary>
        public void EnableStandaloneInput()
        {
            EventSystem eventSystem = GetComponentInChildren<EventSystem>(true);
            if (eventSystem == null)
                return;

            bool standalone = false;
            foreach (BaseInputModule module in eventSystem.GetComponents<BaseInputModule>())
            {
                if (module.GetType() == typeof(StandaloneInputModule))
                {
                    module.enabled = true;
                    standalone = true;
                }
                else
                {
                    module.enabled = false;
                }
            }

            if (!standalone)
                eventSystem.gameObject.AddComponent<StandaloneInputModule>();
        }

        #endregion

        #region Messages

        public override void ShowMessage(IHUDMessage message)
        {
            if (message == null)
                return;

            shownMessages.Add(message);
            logger.Log(logTag, string.Format("HUD message: {0}", message.message));

            base.ShowMessage(message);
        }

        public override void ShowMessage(string message)
        {
            shownMessages.Add(new InterludeMessageData(message));
            logger.Log(logTag, string.Format("HUD message: {0}", message));

            base.ShowMessage(message);
        }

        public override void NotifyEventMessage(IGUIServiceMessage guiMessage)
        {
            logger.Log(logTag, string.Format("GUI event: {0}", guiMessage));

            if (_eventHUB != null)
                base.NotifyEventMessage(guiMessage);
        }

        #endregion
    }
}
