/*
 * Brings a scene's plugins up one at a time, following the order of the injected
 * pluginConfiguration type list, and tears them down in reverse order. Init maps each configured
 * interface type to a plugin, then starts the plugins one by one: each plugin's
 * OnPluginInitialized callback starts the next one. After the last plugin, the InitializeInScene
 * subscribers run and Ready and OnLoadComplete fire. The currentPlugin cursor is shared by both
 * chains: it rises during initialization and falls during disposal, so disposal walks back from
 * the last plugin started. Any plugin error is logged, raised to the error handler, shown as a
 * message and forwarded to OnLoadFailed.
 */
using Sirenix.Utilities;
using TellaDor.Configuration;
using TellaDor.Diagnostics.Replay;
using TellaDor.Exceptions;
using TellaDor.Gas;
using TellaDor.HUD;
using TellaDor.I18n;
using TellaDor.Log;
using TellaDor.Network;
using TellaDor.Services.Orchestrator.Plugins;
using TellaDor.SimulatorModes;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    public class OrchestratorFromList : MonoBehaviour, IOrchestrator
    {
        protected IExtendedLogger logger = Singleton<LogManager>.Instance.GetLogger();
        private readonly string logTag = "OrchestratorFromList";

        /// <summary>
        /// Closed is the enum default, so before Init the status reads Closed and OnDestroy does
        /// not start finalization.
        /// </summary>
        private enum Status
        {
            Closed,
            Initializing,
            Initialized,
        }

        [Inject] private INetworkService netService;
        [Inject] private IGUIService guiService;
        [Inject] private IErrorHandler errorHandler;
        [Inject] private List<IOrchestratorPlugin> plugins;
        /// <summary>
        /// The order of this list sets the initialization order, and disposal runs through it
        /// backwards.
        /// </summary>
        [Inject(Id = "pluginConfiguration")] private List<Type> pluginConfiguration;
        [Inject] private IServicesLoaderPlugin servicesPlugin;

        private Dictionary<Type, IOrchestratorPlugin> pluginsMap = new Dictionary<Type, IOrchestratorPlugin>();
        private IHUDMessage progressMessage = new InterludeMessageData(string.Empty);
        private Status orchestratorStatus;
        /// <summary>
        /// Index of the next entry to initialize; after all N entries have initialized it equals N.
        /// </summary>
        private int currentPlugin;

        private List<IInitializeInScene> initializeInSceneList = new List<IInitializeInScene>();
        private List<IFinalizeInExercise> finalizeInExerciseList = new List<IFinalizeInExercise>();
        private List<IFinalizeInScene> finalizeInSceneList = new List<IFinalizeInScene>();
        private Action onFinalizedCallback;


        #region Dispose

        private void DisposeNet()
        {
            netService.Connection = null;
        }

        #endregion Dispose

        #region Orchestrator API

        public event Action<IOrchestrator> Ready;
        public event LoadProgress OnLoadProgress;
        public event LoadComplete OnLoadComplete;
        public event LoadFailed OnLoadFailed;

        public bool OrchestratorReady { get; private set; }

        public void Init()
        {
            orchestratorStatus = Status.Initializing;
            PluginsToMap();
            InitializeNextPlugin();
        }

        /// <summary>
        /// A plugin is mapped under every configured interface it implements, so one plugin can
        /// fill several entries. When two plugins implement the same configured interface, the one
        /// earlier in plugins keeps the slot.
        /// </summary>
        private void PluginsToMap()
        {
            foreach (var plugin in plugins)
            {
                List<Type> implements = plugin.GetType().GetInterfaces().ToList();
                foreach (var implement in implements)
                {
                    if (pluginConfiguration.Contains(implement) && !pluginsMap.ContainsKey(implement))
                    {
                        logger.Log("Map [" + implement + "] -> [" + plugin + "]");
                        pluginsMap.Add(implement, plugin);
                    }
                }
            }
        }

        private void InitializeNextPlugin()
        {
            // Post-increment reads the current entry and then advances, which is why the failure
            // branch names index currentPlugin - 1.
            if (pluginsMap.TryGetValue(pluginConfiguration[currentPlugin++], out IOrchestratorPlugin nextPlugin))
            {
                // Handlers are attached before Initialize, so a plugin that completes
                // synchronously still reaches OnPluginInitialized.
                nextPlugin.OnPluginInitialized += OnPluginInitialized;
                nextPlugin.OnPluginError += OnError;
                nextPlugin.Initialize(progressMessage);
            }
            else
            {
                var msg = string.Format("Plugin [{0}] not found", pluginConfiguration[currentPlugin - 1]);
                // A missing plugin ends the chain: no later plugin starts and Ready never fires.
                OnError(43, 1, msg);
            }
        }

        private void OnPluginInitialized(IOrchestratorPlugin plugin)
        {
            // Handlers are detached so this plugin's later events, such as its errors during
            // disposal, are not routed through the initialization handler.
            plugin.OnPluginInitialized -= OnPluginInitialized;
            plugin.OnPluginError -= OnError;
            // Example with 3 entries: after the third plugin reports, currentPlugin is 3, which is
            // not below 3, so the services-initialized step runs.
            if (currentPlugin < pluginConfiguration.Count)
            {
                InitializeNextPlugin();
            }
            else
            {
                OnServicesInitialized();
            }
        }

        private void OnServicesInitialized()
        {
            // Scene subscribers run before OrchestratorReady is set and before Ready is raised.
            InitializeInSceneCallback();
            OrchestratorReady = true;
            orchestratorStatus = Status.Initialized;
            Ready?.Invoke(this);
            if (OnLoadComplete != null)
            {
                OnLoadComplete();
            }
        }
        
        private void OnError(int groupCode, int errorCode, string reason)
        {
            logger.LogError(logTag, reason);
            errorHandler.RaiseError(groupCode, errorCode, reason);
            // This is the same message object that every plugin received in Initialize, so its
            // text is replaced with the error reason before it is shown.
            progressMessage.message = reason;
            guiService.ShowMessage(progressMessage);
            if (OnLoadFailed != null)
            {
                OnLoadFailed(groupCode, errorCode, reason);
            }
        }

        private void LoadProgress(string info, float percentage)
        {
            if (ObjectUtil.IsNotNull(OnLoadProgress))
            {
                OnLoadProgress(info, percentage);
            }
        }

        #region Finalize Exercise

        /// <summary>
        /// The services plugin finalizes first, and the exercise subscribers run after it.
        /// </summary>
        public void InvokeEndExercise()
        {
            servicesPlugin.FinalizeInExercixe();
            FinalizeInExerciseCallback();
        }

        /// <summary>
        /// Order: scene subscribers, then the services plugin's FinalizeInScene, then plugin
        /// disposal in reverse. The callback is stored and only invoked once the last plugin has
        /// disposed.
        /// </summary>
        public void InvokeFinalizeInScene(Action onFinalized)
        {
            onFinalizedCallback = onFinalized;
            FinalizeInSceneCallback();
            servicesPlugin.FinalizeInScene();
            DisposeNextPlugin();
        }

        private void DisposeNextPlugin()
        {
            // Pre-decrement starts at the last plugin started. Example: after 3 entries
            // initialized, disposal visits indexes 2, 1 and then 0.
            if (pluginsMap.TryGetValue(pluginConfiguration[--currentPlugin], out IOrchestratorPlugin nextPlugin))
            {
                nextPlugin.OnPluginDisposed += OnPluginFinalized;
                nextPlugin.OnPluginError += OnError;
                nextPlugin.Dispose();
                System.GC.Collect();
            }
            else
            {
                var msg = string.Format("Plugin [{0}] not found", pluginConfiguration[currentPlugin]);
                OnError(43, 1, msg);
            }
        }

        private void OnPluginFinalized(IOrchestratorPlugin plugin)
        {
            plugin.OnPluginDisposed -= OnPluginFinalized;
            plugin.OnPluginError -= OnError;
            // A value above 0 means lower-index plugins are still waiting to be disposed; at 0
            // every started plugin has reported.
            if (currentPlugin > 0)
            {
                DisposeNextPlugin();
            }
            else
            {
                OnPluginsDisposed();
            }
        }

        private void OnPluginsDisposed()
        {
            // The maps are cleared and the status set to Closed before the caller's callback runs.
            DestroyOrchestrator();
            if (ObjectUtil.IsNotNull(onFinalizedCallback))
            {
                onFinalizedCallback();
            }
            onFinalizedCallback = null;
            System.GC.Collect();
        }

        private void DestroyOrchestrator()
        {
            DisposeNet();
            logger.Log(logTag, string.Format("Dispose Scene Orchestrator [{0}]", GetHashCode()));
            pluginsMap.Clear();
            // With both collections set to null, this instance cannot run Init again.
            pluginsMap = null;
            plugins.Clear();
            plugins = null;
            orchestratorStatus = Status.Closed;
        }

        #endregion Finalize Exercise
        /// <summary>
        /// The status becomes Closed only after the whole disposal chain completes, so any earlier
        /// destruction runs full finalization with no callback.
        /// </summary>
        private void OnDestroy()
        {
            if (orchestratorStatus != Status.Closed)
            {
                InvokeFinalizeInScene(null);
            }
        }

        #endregion Orchestrator API Methods

        public void SubscribeInitializeInScene(IInitializeInScene initializeInScene)
        {
            // Duplicates are not checked, so a subscriber added twice is called twice.
            initializeInSceneList.Add(initializeInScene);
        }

        public void SubscribeFinalizeInExercise(IFinalizeInExercise finalizeInExercise)
        {
            finalizeInExerciseList.Add(finalizeInExercise);
        }

        public void SubscribeFinalizeInScene(IFinalizeInScene finalizeInScene)
        {
            finalizeInSceneList.Add(finalizeInScene);
        }

        private void InitializeInSceneCallback()
        {
            foreach (var init in initializeInSceneList)
            {
                init.InitializeInScene();
            }
        }

        private void FinalizeInExerciseCallback()
        {
            foreach (var finish in finalizeInExerciseList)
            {
                finish.FinalizeInExercise();
            }
        }

        private void FinalizeInSceneCallback()
        {
            foreach (var finish in finalizeInSceneList)
            {
                finish.FinalizeInScene();
            }
        }
    }
}
