using System;
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Services.Network;
using TellaDor.Services.Network.Messages;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services.Infraction
{
    /// <summary>
    /// The simulator's infraction service. For each exercise it creates the infractions that the product enables (the
    /// "infractions" prefab, through its factory: rule-based detectors and FSM-scripted ones), starts each detector
    /// once the trainee's vehicle is in the scene and its light sets fitted, counts what they report by category and
    /// tells its subscribers (the statistics, the event history, the data bus, the driving licence) each infraction
    /// committed; when the product notifies infractions, the instructor station gets each one too (INFRACTION_EVENT).
    /// </summary>
    public class InfractionService : AbstractService, IInfractionService
    {
        [Inject] private IFactory<Infractions> infractionsFactory;
        [Inject] private IConfiguration configuration;
        [Inject] private INetworkMessageService netService;
        [Inject] private SMKTimeManager timeManager;
        [Inject] private IVehicleService vehicleService;
        [Inject] private IVehicleLightsController lightsController;

        private Infractions infractions;
        private readonly List<IInfraction> detectors = new List<IInfraction>();
        private readonly Dictionary<Category, int> counts = new Dictionary<Category, int>();
        private bool notify;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        private event Action<InfractionEventData> OnAnyInfraction;

        public InfractionService(ServiceHelper serviceHelper) : base(serviceHelper)
        {
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (CheckInstance())
            {
                if (ObjectUtil.IsNotNull(OnServiceFailed))
                    OnServiceFailed.Invoke(this, Fault.ModuleAlreadyInitialized, FaultType.Error,
                        string.Format(SERVICE_INITIALIZED_TWICE_ERRMSG, ServiceName));
                return;
            }

            counts.Clear();
            notify = configuration.ProductModel.ProductInfractionsNotification;
            if (notify)
            {
                netService.RegisterServerBroadcastOthers<InfractionNetMessage>(NetMessageType.INFRACTION_EVENT);
            }

            infractions = infractionsFactory.Create();
            infractions.Initialize();
            if (lightsController.IsReady)
            {
                EnableDetectors();
            }
            else
            {
                lightsController.OnReady += EnableDetectors;
            }

            IsServiceReady = true;
            if (ObjectUtil.IsNotNull(OnServiceReady))
                OnServiceReady.Invoke(this);
        }

        /// <summary>Starts the detectors of what the vehicle can commit, once its light sets are fitted.</summary>
        private void EnableDetectors()
        {
            lightsController.OnReady -= EnableDetectors;
            IVehicle vehicle = vehicleService.MainVehicle.Dynamics;
            var lights = vehicleService.MainVehicle.Transform.GetComponentInChildren<VehicleLightsDescriptor>(true);
            bool rotaryLights = ObjectUtil.IsNotNull(lights) && ObjectUtil.IsNotNull(lights.RotatingLights) && lights.RotatingLights.Length > 0;
            foreach (IInfraction infraction in infractions.GetComponentsInChildren<IInfraction>())
            {
                if (!CanCommit(infraction, vehicle, rotaryLights))
                {
                    continue;
                }

                infractions.AddInfractionEnabled(infraction.infractionId);
                infraction.Init();
                infraction.OnInfraction += OnInfraction;
                detectors.Add(infraction);
            }

            logger.Log(ServiceName, string.Format("{0} infractions enabled: {1}", detectors.Count, string.Join(", ", infractions.InfractionsEnabled)));
        }

        /// <summary>
        /// Whether the exercise's vehicle can commit the infraction: a detector is for a vehicle that has the part it
        /// reads: the driving errors of a gearbox (driving or accelerating in neutral, starting in gear) for one with a
        /// gearbox, shifting while accelerating for a manual one (an automatic gearbox shifts by itself), the forks' for
        /// a forklift's lifter, the raised body's for a dumper, the kickstand's, the inclinometer's, the overturn's
        /// sensors, the rotary lights'.
        /// </summary>
        private static bool CanCommit(IInfraction infraction, IVehicle vehicle, bool rotaryLights)
        {
            if (infraction is GearShiftAccelerationInfraction)
            {
                var gearbox = vehicle.GetInteriorComponent<IGearbox>();
                return gearbox != null && gearbox.IsManual();
            }
            if (infraction is NeutralGearDrivingInfraction
                || infraction is FreeAccelerationInfraction || infraction is EngineStartWithActivatedTransmissionInfraction)
            {
                return vehicle.GetInteriorComponent<IGearbox>() != null;
            }
            if (infraction is DrivingWithLifterRaisedInfraction || infraction is EngineStopedWithElevatedForkInfraction
                || infraction is ForkliftOperationWithCargoInfraction)
            {
                return vehicle.GetInteriorComponent<ILifter>() != null;
            }
            if (infraction is ParkWithBucketRaisedInfraction)
            {
                return vehicle.GetInteriorComponent<IDumper>() != null;
            }
            if (infraction is KickstandInfracction)
            {
                return vehicle.GetInteriorComponent<IKickstand>() != null;
            }
            if (infraction is InclinationInfraction)
            {
                return vehicle.GetInteriorComponent<IInclinometer>() != null;
            }
            if (infraction is OverturnInfraction)
            {
                return vehicle.GetInteriorComponent<VehicleDynamics.Sensor.ISensorController>() != null;
            }
            return !(infraction is RotaryLightsInfraction) || rotaryLights;
        }

        private void OnInfraction(IInfraction infraction)
        {
            int count;
            counts.TryGetValue(infraction.Category, out count);
            counts[infraction.Category] = count + 1;

            string locution = infraction.infractionId.ToString();
            var data = new InfractionEventData(infraction.infractionId, infraction.Category, infraction.EventCount, locution, timeManager.GetCurrentTime());
            logger.Log(ServiceName, data.ToString());
            if (notify)
            {
                netService.ClientSendMessageToServer(NetMessageType.INFRACTION_EVENT, new InfractionNetMessage((int)infraction.infractionId, (int)infraction.Category, locution));
            }

            if (ObjectUtil.IsNotNull(OnAnyInfraction))
                OnAnyInfraction.Invoke(data);
        }

        public int Count(Category category)
        {
            int count;
            counts.TryGetValue(category, out count);
            return count;
        }

        public void SubscribeAnyInfraction(Action<InfractionEventData> callback)
        {
            OnAnyInfraction += callback;
        }

        public void UnSubscribeAnyInfraction(Action<InfractionEventData> callback)
        {
            OnAnyInfraction -= callback;
        }

        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }

        public void FinalizeInScene()
        {
            foreach (IInfraction infraction in detectors)
            {
                infraction.OnInfraction -= OnInfraction;
                infraction.Dispose();
            }

            detectors.Clear();
            if (notify)
            {
                netService.UnRegisterServerMessageHandler(NetMessageType.INFRACTION_EVENT);
            }

            if (ObjectUtil.IsNotNull(infractions))
            {
                UnityEngine.Object.Destroy(infractions.gameObject);
                infractions = null;
            }
        }
    }
}
