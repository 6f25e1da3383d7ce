/*
 * Brings up the injected global services one at a time, in the order given by the injected type
 * list, then signals that the simulator can start. Initialize first pairs each service with one
 * interface from that list. It then starts the service at position zero. Each ready event from the
 * running service advances a shared index and starts the next one, so only one service initializes
 * at a time. Progress, failure and completion go out through events. The first ready event from
 * the GUI service switches to the loading screen, which is handed this orchestrator.
 */
using Ionic.Zip;
using TellaDor.Configuration;
using TellaDor.Exceptions;
using TellaDor.Globalization;
using TellaDor.Log;
using MEC;
using Rewired;
using SmartLocalization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;
using TellaDor.ServicesTestResult;
using Debug = UnityEngine.Debug;
using TellaDor.RegisterResults;
using TellaDor.UILogic;
using TellaDor;
using TellaDor.WebAPI;
using Zenject;

namespace TellaDor.Services {
  public class GlobalOrchestratorFromList {
    protected IExtendedLogger logger = Singleton<LogManager>.Instance.GetLogger();

    readonly string logTag = StringUtils.RemoveNamespaceFromClassName(typeof(GlobalOrchestratorFromList).ToString());
    [Inject(Id = "globalInitializationOrder")]
    List<Type> initializationOrder;

    [Inject]
    List<IGlobalService> globalServices;
    [Inject]
    ProductFsmFactory fsmFactory;
    [Inject]
    IGUIService _guiService;
    [Inject]
    IErrorHandler errorHandler;

    /// <summary>
    /// Types already counted as ready; a ready report from a type in this list returns early and
    /// does not move the index again.
    /// </summary>
    List<Type> alreadyInitializedServices = new List<Type>();

    Dictionary<Type, IGlobalService> map = new Dictionary<Type, IGlobalService>();
    /// <summary>
    /// Position in initializationOrder of the service currently initializing; StartSimulator sets
    /// it back to zero once every listed type is ready.
    /// </summary>
    int serviceIndex;

    /// <summary>
    /// Evento enviado al orquestador cuando se haya terminado de inicializar los servicios necesarios para arrancar el simulador
    /// </summary>
    public event Action OnInitializationComplete;
    public event LoadProgress OnLoadProgress;
    public event LoadComplete OnLoadComplete;
    public event LoadFailed OnLoadFailed;



    /// <summary>
    /// Becomes true only when the last service in the order has reported ready.
    /// </summary>
    public bool AreServiceInitialized {
      get;
      private set;
    }

    /// <summary>
    /// Runs on the GUI service's ready event and unsubscribes itself first, so the loading screen
    /// is requested once even if that event fires again.
    /// </summary>
    void SetLoadingScreen(IService service) {

      _guiService.OnServiceReady -= SetLoadingScreen;
      var data = ScriptableObject.CreateInstance<GlobalOrchestratorScreenData>();
      data.GlobalOrchestrator = this;
      _guiService.ChangeScreen("LoadingSimulatorScreen", data);
    }
    /// <summary>
    /// Mapping must finish before InitializeGlobalServices, which looks up the first listed type in
    /// the map; the loading-screen hook is attached before either.
    /// </summary>
    public void Initialize() {
      _guiService.OnServiceReady += SetLoadingScreen;
      MapInterfacesToServices();
      InitializeGlobalServices();
    }

    void MapInterfacesToServices() {
      logger.Log(logTag, "Mapping Interfaces with services");
      for (int i = 0; i < globalServices.Count; i++) {
        var interfaces = globalServices[i].GetType().GetInterfaces();
        bool found = false;

        // A service is mapped to the first of its interfaces that is in the order list and not yet
        // taken; if one is taken, the service's next interface is tried, and a service matching
        // none is never initialized.
        for (int j = 0; j < interfaces.Length && !found; j++) {
          if (initializationOrder.Contains(interfaces[j]) && !map.ContainsKey(interfaces[j])) {

            MapInterfaceToService(interfaces[j], globalServices[i]);
            found = true;
          }

        }
      }
    }

    void MapInterfaceToService(Type interfaceService, IGlobalService service) {
      map.Add(interfaceService, service);

      var msg = $"{interfaceService.ToString().RemoveNamespaceFromClassName()} -> {service.ToString().RemoveNamespaceFromClassName()}";
      logger.Log(logTag, msg);
    }

    void InitializeGlobalServices() {
      logger.Log(logTag, "Initializing Global Services");
      // Initial progress is one step out of the total, e.g. 0.25 when four types are listed.
      if (OnLoadProgress != null)
        OnLoadProgress("", 1f / initializationOrder.Count);


      IGlobalService nservice;
      // Only the first listed type is started here; later ones are started from
      // HandleOnGlobalServiceInitialized.
      if (map.TryGetValue(initializationOrder[serviceIndex], out nservice)) {
        nservice.OnServiceReady += HandleOnGlobalServiceInitialized;
        nservice.OnServiceFailed += HandleOnGlobalServiceInitializationFailed;

        logger.Log(logTag, "Trying to initialize " + nservice.ServiceName.RemoveNamespaceFromClassName());
        nservice.GlobalInitialization();
      }

    }

    void HandleOnGlobalServiceInitialized(IService service) {
      var sName = service.ServiceName;
      if (sName == null || sName == string.Empty)
        sName = service.ToString();
      if (sName == null || sName == string.Empty)
        sName = "Unnamed Service";


      logger.Log(logTag, sName.RemoveNamespaceFromClassName() + " is ready");

      // Handlers are removed before anything else, so the finished service cannot drive the chain
      // again.
      service.OnServiceReady -= HandleOnGlobalServiceInitialized;
      service.OnServiceFailed -= HandleOnGlobalServiceInitializationFailed;

      if (alreadyInitializedServices.Contains(service.GetType()))
        return;
      alreadyInitializedServices.Add(service.GetType());
      // With four listed types, the first ready moves the index to 1 and reports (1 + 1) / 4 =
      // 0.5, labelled with the service that just finished; after the fourth, the index reaches 4
      // and the simulator starts.
      serviceIndex++;

      if (serviceIndex >= initializationOrder.Count) {
        StartSimulator();
        return;
      }

      IGlobalService nservice;
      if (map.TryGetValue(initializationOrder[serviceIndex], out nservice)) {
        if (OnLoadProgress != null)
          OnLoadProgress(service.ServiceName, ((serviceIndex + 1.0f) / (float)initializationOrder.Count));
        nservice.OnServiceReady += HandleOnGlobalServiceInitialized;
        nservice.OnServiceFailed += HandleOnGlobalServiceInitializationFailed;
        nservice.GlobalInitialization();
      } else {

        string errorReason = $"Service [{initializationOrder[serviceIndex].ToString()}] is not set in the map";
        errorHandler.RaiseError((int)SimResource.Group.Orchestrator, (int)SimResource.OrchestratorErrorCode.ServiceNotFound, errorReason);
        if (OnLoadFailed != null)
          OnLoadFailed((int)SimResource.Group.Orchestrator, (int)SimResource.OrchestratorErrorCode.ServiceNotFound, errorReason);
      }


    }
    /// <summary>
    /// Failure neither advances the index nor starts another service, so the chain stops at the
    /// failing one.
    /// </summary>
    void HandleOnGlobalServiceInitializationFailed(IService service, int groupError, int errorCode, string reason) {
      errorHandler.RaiseError(groupError, errorCode, reason);
      if (OnLoadFailed != null)
        OnLoadFailed(groupError, errorCode, reason);
    }

    void StartSimulator() {
      logger.Log(logTag, "---- Starting Simulation");
      AreServiceInitialized = true;
      serviceIndex = 0;

      if (OnInitializationComplete != null)
        OnInitializationComplete();
    }

    //EVENTOS 
    /// <summary>
    /// Evento lanzado cuando se abandona la sesión dentro de la escena principal del simulador
    /// </summary>
    public event Action OnBackFromSimulationEvent;


    /// <summary>
    /// Relays leaving and entering the simulation to subscribers; with none subscribed, both calls
    /// do nothing.
    /// </summary>
    public void OnBackFromSimulation() {
      if (ObjectUtil.IsNotNull(OnBackFromSimulationEvent))
        OnBackFromSimulationEvent();
    }
    public event Action OnGoToSimulationEvent;


    public void OnGoToSimulation() {
      if (ObjectUtil.IsNotNull(OnGoToSimulationEvent))
        OnGoToSimulationEvent();
    }

  }
}
