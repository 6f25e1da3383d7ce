/*
 * PlayMaker actions that copy vehicle state into FSM variables: clutch pedal level, whether doors
 * are open, and whether any driving or work light is on. Services arrive through Zenject inject
 * methods. The polling actions read once on enter and, when everyFrame is set, again on each
 * update; otherwise they finish right away. AreTrailerOpenDoors instead subscribes to data bus
 * value changes, putting the subscription off until the bus reports ready, and removes it on exit.
 * AreDoorsOpen caches door components only after the vehicle service signals the vehicle is ready.
 */
using System.Linq;
using HutongGames.PlayMaker;
using TellaDor.Services;
using TellaDor.Utils;
using VehicleDynamics;
using Zenject;

namespace TellaDor.PlayMaker.Actions
{
    [ActionCategory("User Vehicle")]
    [Tooltip("Gets clutch pression level and store it in a Float Variable")]
    public class GetClutchLevel : FsmStateAction
    {
        IDataBusService busService;

        [Tooltip("Repeat every frame.")] public bool everyFrame;

        public FsmFloat ClutchLevel;

        [Inject]
        public void PostInject(IDataBusService busService)
        {
            this.busService = busService;
        }

        public override void OnEnter()
        {
            DoGetClutchLevel();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoGetClutchLevel();
        }

        void DoGetClutchLevel()
        {
            // Reads only when the bus was injected and is ready; otherwise ClutchLevel keeps its
            // previous value.
            if (ObjectUtil.IsNotNull(busService) && busService.IsServiceReady)
            {
                ClutchLevel.Value = busService.Read<float>(DataBusKey.ClutchPedal);
            }
        }
    }

    [ActionCategory("User Vehicle")]
    [Tooltip("Check if truck-bus-minibus doors are open ir not")]
    public class AreTrailerOpenDoors : FsmStateAction
    {
        public FsmBool DoorsOpen;
        IDataBusService databus;
        /// <summary>
        /// True while IsBreakDoor is subscribed to BreakDoor changes, so a second subscribe is
        /// skipped and OnExit removes only what was added.
        /// </summary>
        private bool registered;

        [Tooltip("Repeat every frame.")] public bool everyFrame;

        [Inject]
        public void PostInject(IDataBusService dataBusService)
        {
            databus = dataBusService;
            // If the bus is not ready yet, the ready callback subscribes later; OnEnter also
            // tries, and the registered flag means whichever runs first wins and the other does
            // nothing.
            if (databus.IsServiceReady == false)
            {
                databus.OnServiceReady += OnServiceReady;
            }
        }

        public override void OnEnter()
        {
            base.OnEnter();
            RegisterChangedValue();
        }

        private void IsBreakDoor(DataBusObject data)
        {
            // Values that are not bool are ignored and DoorsOpen keeps its last value.
            if (data.Value is bool)
            {
                DoorsOpen.Value = (bool) data.Value;
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            if (registered)
            {
                databus.UnsubscribeOnChangeValue(DataBusKey.BreakDoor, IsBreakDoor);
                registered = false;
            }
        }

        private void OnServiceReady(IService service)
        {
            RegisterChangedValue();
        }

        private void RegisterChangedValue()
        {
            // The flag is set before subscribing, so a ready callback and OnEnter arriving
            // together cannot both subscribe.
            if (databus.IsServiceReady && !registered)
            {
                registered = true;
                databus.SubscribeOnChangeValue(DataBusKey.BreakDoor, IsBreakDoor);
            }
        }
    }

    [ActionCategory("User Vehicle")]
    [Tooltip("Check if truck-bus-minibus doors are open or not")]
    public class AreDoorsOpen : FsmStateAction
    {
        private IVehicleService vehicleService;
        private VehicleDynamics.IVehicle mainVehicle;
        private VehicleDynamics.IDoorCollection doorsOfMainVehicle;
        /// <summary>
        /// Door collections of the trailers that have one; filled only by OnVehicleReady.
        /// </summary>
        private VehicleDynamics.IDoorCollection[] doorsInTrailers;

        public FsmBool DoorsOpen;

        [Tooltip("Repeat every frame.")] public bool everyFrame;

        [Inject]
        public void PostInject(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            // The door fields stay unset until the vehicle service invokes OnVehicleReady.
            vehicleService.SubscribeVehicleReady(OnVehicleReady);
        }

        private void OnVehicleReady()
        {
            mainVehicle = vehicleService.MainVehicle.Dynamics;
            doorsOfMainVehicle = mainVehicle.GetInteriorComponent<VehicleDynamics.IDoorCollection>();
            // Trailers without a door collection are dropped, so the trailer check below never
            // calls into a null collection.
            doorsInTrailers = vehicleService.Trailers
                .Select(t => t.Dynamics.GetInteriorComponent<VehicleDynamics.IDoorCollection>())
                .Where(doors => doors != null)
                .ToArray();
        }

        public override void OnEnter()
        {
            base.OnEnter();
            DoGetDoors();

            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            DoGetDoors();
        }

        void DoGetDoors()
        {
            // && binds tighter than ||, so the trailer clause is checked even when the main
            // vehicle has no door collection. Example: main door closed, two door states with the
            // secondary open gives true; with only one door state the secondary doors are not
            // considered; a trailer counts only when all of its doors are open.
            DoorsOpen.Value = doorsOfMainVehicle != null && (doorsOfMainVehicle.IsMainDoorOpen()
                              || (doorsOfMainVehicle.DoorsState.Count() > 1 && doorsOfMainVehicle.IsSecondaryDoorsOpen()))
                              || doorsInTrailers.Any(doors => doors.AreAllDoorsOpen());
        }
    }

    [ActionCategory("User Vehicle")]
    [Tooltip("Get the state of the lights")]
    public class AreDrivingLightsOn : FsmStateAction
    {
        [Tooltip("Repeat every frame.")] public bool everyFrame;

        public FsmBool LightsOn;

        private IVehicleLightsController LightsController;

        private IVehicleService vehicleService;

        [Inject]
        public void PostInject(IVehicleLightsController LightsController, IVehicleService vehicleService)
        {
            this.LightsController = LightsController;
            this.vehicleService = vehicleService;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            GetLightsState();
            if (!everyFrame)
            {
                Finish();
            }
        }

        public override void OnUpdate()
        {
            GetLightsState();
        }

        void GetLightsState()
        {
            // Needs both services and a ready vehicle service; otherwise LightsOn keeps its
            // previous value.
            if (ObjectUtil.IsNotNull(LightsController) && ObjectUtil.IsNotNull(vehicleService)
                                                       && vehicleService.IsServiceReady)
            {
                // True if any of these four lights is on: dipped beam, full beam, back or front
                // work light. Other lights do not count.
                LightsOn.Value =
                    LightsController.GetLightStatus(VehicleLightsController.LightID.DippedBeam)
                    || LightsController.GetLightStatus(VehicleLightsController.LightID.FullBeam)
                    || LightsController.GetLightStatus(VehicleLightsController.LightID.BackWorkLight)
                    || LightsController.GetLightStatus(VehicleLightsController.LightID.FrontWorkLight);
            }
        }
    }
}
