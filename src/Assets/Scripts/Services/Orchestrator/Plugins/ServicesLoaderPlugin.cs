/*
 * Starts scene services one at a time, in the order of the injected initializationOrder list of
 * interface types. Initialize maps each listed interface to the first injected service
 * implementing it, then starts the first entry. Each ready event advances to the next entry after
 * a DoDelay, and any failure ends the chain with an EXECUTION error. FinalizeInScene and
 * FinalizeInExercixe walk the same order backwards, so services wind down in reverse start order.
 */
using System;
using System.Collections.Generic;
using TellaDor.HUD;
using TellaDor.Log;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class ServicesLoaderPlugin : BaseOrchestratorPlugin, IServicesLoaderPlugin
    {
        private const string LOG_CAT = "JALTALORServicesLoader";

        [Inject]
        private List<ISceneService> sceneServices;

        [Inject]
        private IExerciseConfigurationPlugin configurationPlugin;

        [Inject(Id = "initializationOrder")]
        private List<Type> initializationOrder;

        /// <summary>
        /// Filled only by LoadServicesMap; a type in initializationOrder with no implementing
        /// service has no key here.
        /// </summary>
        private Dictionary<Type, ISceneService> servicesMap = new Dictionary<Type, ISceneService>();

        /// <summary>
        /// Index into initializationOrder of the service being started. It holds -1 before the
        /// first start because InitNextService increments it before reading.
        /// </summary>
        private int currentLoadingServiceIndex = -1;

        private IExtendedLogger logger = LogManager.Instance.GetLogger();

        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            LoadServicesMap(sceneServices);
            InitNextService();
        }

        private void LoadServicesMap(List<ISceneService> sceneServices)
        {
            foreach (var service in sceneServices)
            {
                foreach (Type interfaceType in service.GetType().GetInterfaces())
                {
                    // When two services implement the same listed interface, the first one in
                    // sceneServices wins and later ones are skipped, which also keeps Add from
                    // throwing on a duplicate key.
                    if (initializationOrder.Contains(interfaceType) && !servicesMap.ContainsKey(interfaceType))
                    {
                        Log("Map [" + interfaceType + "] -> [" + service + "]");
                        servicesMap.Add(interfaceType, service);
                    }
                }
            }
        }

        private void InitNextService()
        {
            ISceneService service;
            // The pre-increment moves to the next order entry. A missing mapping or a null service
            // fails the plugin rather than being skipped, so every listed type must resolve to a
            // service.
            if (servicesMap.TryGetValue(initializationOrder[++currentLoadingServiceIndex], out service) && service != null)
            {
                PrintProgress(service.GetType().ToString());
                // Handlers are attached before InitializeInScene, so a service that signals during
                // that call is still observed.
                service.OnServiceReady += OnServiceReady;
                service.OnServiceFailed += OnServiceFailed;
                service.InitializeInScene(this.configurationPlugin.ExerciseConfiguration);
            }
            else
            {
                string exception = "";
                
                if (service == null)
                {
                    exception = string.Format("Service {0} is null", currentLoadingServiceIndex);
                }
                else
                {
                    exception = string.Format("Service [{0}] not found", initializationOrder[currentLoadingServiceIndex]);
                }
                Failed((int)OrchestratorPluginErrors.EXECUTION, exception);
            }
        }

        private void OnServiceReady(IService service)
        {
            this.Log(string.Format("Service:[{0}] initialization completed in Scene ({1}/{2})", service.GetType(), currentLoadingServiceIndex + 1, servicesMap.Count));
            // Both handlers are detached on either outcome, so the service won't call back into
            // this plugin later.
            service.OnServiceReady -= OnServiceReady;
            service.OnServiceFailed -= OnServiceFailed;
            DoDelay("Loaded: " + service.GetType(), ContinueInitialization);
        }

        /// <summary>
        /// Example with three order entries: once the service at index 2 is ready, 2 + 1 &gt;= 3,
        /// so Initialized is reported. At index 0 or 1 the next service is started instead.
        /// </summary>
        private void ContinueInitialization()
        {
            if (Finished())
            {
                Initialized();
            }
            else
            {
                InitNextService();
            }
        }

        private void OnServiceFailed(IService service, Int32 groupcode, Int32 errorcode, String reason)
        {
            service.OnServiceReady -= OnServiceReady;
            service.OnServiceFailed -= OnServiceFailed;
            Failed((int) OrchestratorPluginErrors.EXECUTION, reason);
        }

        bool Finished()
        {
            return ((currentLoadingServiceIndex + 1) >= initializationOrder.Count);
        }

        /// <summary>
        /// FinalizeInScene and FinalizeInExercixe read servicesMap, so they must run before this.
        /// </summary>
        public override void Dispose()
        {
            servicesMap.Clear();
            servicesMap = null;
            sceneServices.Clear();
            sceneServices = null;
            Disposed();
        }

        public void FinalizeInScene()
        {
            ISceneService service;
            for (int serviceInitIndex = (initializationOrder.Count - 1); serviceInitIndex >= 0; serviceInitIndex--)
            {
                if (servicesMap.TryGetValue(initializationOrder[serviceInitIndex], out service))
                {
                    logger.Log(LOG_CAT, "Go to FinalizeInScene: " + service.ServiceName + "( "+serviceInitIndex + " )");
                    service.FinalizeInScene();
                }
            }
        }

        public void FinalizeInExercixe()
        {
            ISceneService service;
            for (int serviceInitIndex = (initializationOrder.Count - 1); serviceInitIndex >= 0; serviceInitIndex--)
            {
                if (servicesMap.TryGetValue(initializationOrder[serviceInitIndex], out service))
                {
                    service.OnExerciseEndInScene();
                }
            }
        }
    }
}
