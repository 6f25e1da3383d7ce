/*
 * Collects three lists of session history: infractions and driving errors, vehicle breakdowns, and
 * general events from several factories. Zenject injects the services and calls Init, which
 * subscribes to infractions and to the ready signals of the vehicle, traffic, environment and
 * optional passengers services, and builds the orchestrator factory straight away. Each ready
 * handler creates the matching factory and routes its OnEvent into eventHistoryLog, so a factory
 * exists only after its service has signalled ready. Dispose detaches what was attached and
 * disposes each factory that was created.
 */
using System.Collections.Generic;
using TellaDor.Services.Infraction;
using VehicleDynamics;
using Zenject;
using VehicleDynamics.Breakdown;
using TellaDor.Services;
using System;
using TellaDor.Services.EnvironmentService;

namespace TellaDor.EventLog
{
    [UnityEngine.DisallowMultipleComponent]
    public class EventHistoryLogger : UnityEngine.MonoBehaviour, IDisposable
    {
        /// <summary>
        /// Holds both InfractionHistoryLog and DrivingErrorHistoryLog entries, split by category in
        /// OnInfraction.
        /// </summary>
        public List<HistoryLog> infractionHistoryLog = new List<HistoryLog>();
        public List<EventHistory> breakdownHistoryLog = new List<EventHistory>();
        /// <summary>
        /// Shared sink for the OnEvent of every factory, filled in arrival order.
        /// </summary>
        public List<EventHistory> eventHistoryLog = new List<EventHistory>();

        [Inject] private IInfractionService infractionService;
        [Inject] private ILocalizationService localization;

        [Inject] private IVehicleService vehicleService;
        [Inject] private IEnvironmentService environmentService;
        [Inject] private IPhysicEnvironmentService physicEnvironment;
        [Inject] private IEnvironmentComponents environmentComponents;

        [Inject] private ITrafficService trafficService;
        [Inject] private IOrchestrator orchestrator;
        [Inject] private SMKTimeManager smkTimeManager;

        /// <summary>
        /// Optional binding that may stay null; Init checks it before subscribing.
        /// </summary>
        [InjectOptional] private IPassengersService passengersService;

        private IVehicle query;
        private VehicleEventLogFactory vehicleEventFactory;
        private TrafficEventFactory trafficEventFactory;
        private PassengersEventFactory passengsEventFactory;
        private EnvironmentEventFactory environmenteventFactory;
        private OrchestratorEventFactory orchestratorEventFactory;
        private IBreakdownController breakdownController;

        /// <summary>
        /// Zenject calls this after field injection, so the injected services are already set here.
        /// </summary>
        [Inject]
        private void Init()
        {
            TransformUtils.AddTransformTo(transform, "Events");

            infractionService.SubscribeAnyInfraction(OnInfraction);
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
            trafficService.OnServiceReady += OnTrafficReady;
            environmentService.OnServiceReady += OnEnvironmentReady;


            if (ObjectUtil.IsNotNull(passengersService))
            {
                passengersService.OnServiceReady += OnPassengersReady;
            }

            
            // Unlike the other factories, this one is built without waiting for a ready signal.
            orchestratorEventFactory = new OrchestratorEventFactory(localization, orchestrator, smkTimeManager);
            orchestratorEventFactory.OnEvent += OnEvent;
        }
        
        private void OnVehicleReady()
        {
            // MainVehicle is read only after the vehicle service reports ready; if it has no
            // breakdown controller, no breakdowns are logged.
            breakdownController = vehicleService.MainVehicle.BreakdownController;
            if (breakdownController != null) {
                breakdownController.OnBrokendown += OnVehicleBreakdown;
            }

            vehicleEventFactory = new VehicleEventLogFactory(localization, vehicleService, smkTimeManager, physicEnvironment);
            vehicleEventFactory.OnEvent += OnEvent;
        }

        private void OnPassengersReady(IService service)
        {
            passengsEventFactory = new PassengersEventFactory(localization, passengersService, smkTimeManager);
            passengsEventFactory.OnEvent += OnEvent;
        }

        private void OnEnvironmentReady(IService service)
        {
            environmenteventFactory = new EnvironmentEventFactory(environmentService, environmentComponents, smkTimeManager);
            environmenteventFactory.OnEvent += OnEvent;
        }

        private void OnTrafficReady(IService service)
        {
            trafficEventFactory = new TrafficEventFactory(localization, trafficService, smkTimeManager);
            trafficEventFactory.OnEvent += OnEvent;
        }

        private void OnInfraction(InfractionEventData obj)
        {            
            HistoryLog log;
            // Any category other than Infraction is logged as a driving error.
            if (obj.Category != Category.Infraction)
                log = new DrivingErrorHistoryLog(obj, localization);
            else 
                log = new InfractionHistoryLog(obj, localization);
             infractionHistoryLog.Add(log);
        }

        private void OnVehicleBreakdown(Breakdown obj)
        {
            // Breakdowns are stamped with the time at which this handler runs.
            breakdownHistoryLog.Add(new BreakdownHistoryLog(obj, smkTimeManager.GetCurrentTime()));
        }

        private void OnEvent(EventHistoryLog log)
        {
            eventHistoryLog.Add(log);
        }

        /// <summary>
        /// Each factory is disposed before its OnEvent is detached, and the null checks skip
        /// factories whose service never became ready.
        /// </summary>
        public void Dispose()
        {
            infractionService.UnSubscribeAnyInfraction(OnInfraction);

            if (ObjectUtil.IsNotNull(breakdownController))
            {
                breakdownController.OnBrokendown -= OnVehicleBreakdown;
            }
            if (ObjectUtil.IsNotNull(trafficService))
            {
                trafficService.OnServiceReady -= OnTrafficReady;
            }
            if (ObjectUtil.IsNotNull(environmentService))
            {
                environmentService.OnServiceReady -= OnEnvironmentReady;
            }
            if (ObjectUtil.IsNotNull(vehicleEventFactory))
            {
                vehicleEventFactory.Dispose();
                vehicleEventFactory.OnEvent -= OnEvent;
            }
            if (ObjectUtil.IsNotNull(trafficEventFactory))
            {
                trafficEventFactory.Dispose();
                trafficEventFactory.OnEvent -= OnEvent;
            }
            if (ObjectUtil.IsNotNull(environmenteventFactory))
            {
                environmenteventFactory.Dispose();
                environmenteventFactory.OnEvent -= OnEvent;
            }
            if (ObjectUtil.IsNotNull(orchestratorEventFactory))
            {
                orchestratorEventFactory.Dispose();
                orchestratorEventFactory.OnEvent -= OnEvent;
            }
            if (ObjectUtil.IsNotNull(passengsEventFactory))
            {
                passengsEventFactory.Dispose();
                passengsEventFactory.OnEvent -= OnEvent;
            }
        }
    }
}
