/*
 * Assembles the interior components of a wheeled motor vehicle in the base class's three Init
 * phases. Fork, spreader and fifth wheel come first. The physics phase caches the VP controller
 * and its maximum speed, then adds gearbox, preselector, engine, retarder, aids and optional
 * driving devices. The vehicle phase adds ignition, fuel, machinery created by CreateIf factories,
 * sensors, ramp and doors, and it sets up the suspension for cargo. Update ticks the gear
 * preselector and the engine and picks the physics sleep criteria each frame.
 */
using UnityEngine;
using VehiclePhysics;
using VehicleDynamics.Breakdown;

namespace VehicleDynamics
{
    public class MotorVehicle : Vehicle
    {
        //Dependencies
        [SerializeField]
        protected DoorCollection doors;
        /// <summary>
        /// These fields are set in the Inspector: gearboxController, gearPreselector and doors go
        /// through non-optional injection, so leaving any of them empty throws during Init, while
        /// suspensionModifier is only used when cargo exists.
        /// </summary>
        [SerializeField]
        private GearboxController gearboxController;
        [SerializeField]
        private SuspensionModifier suspensionModifier;
        [SerializeField]
        private FifthWheel fifthWheel;
        //Workarround
        [SerializeField]
        private GearPreselector gearPreselector;

        /// <summary>
        /// maxSpeedInKmPerHour is computed once in the physics phase;
        /// theoricalBrakingDistanceInMeters is recomputed on every call and only keeps the last
        /// result.
        /// </summary>
        float maxSpeedInKmPerHour;
        float theoricalBrakingDistanceInMeters;
        Sensor.SensorController sensorController;
        AidsController aids;
        FuelTank fuelTank;
        SpeedControlDevice speedControl;
        RabbitTurtleControl rabbitTurtleControl;
        IgnitionController ignitionController;
        SnowPlow snowPlowController;
        WheelLoader wheelLoaderController;
        Dumper dumperController;
        Excavator excavatorController;
        BackhoeLoader backhoeLoaderController;
        Engine engine;
        InclinometerController inclinometerController;
        TransferController transferController;
        IStabilizers stabilizersController;
        Breakdown.IBreakdownController breakDownController;

        VPVehicleController vehicleController;
        /// <summary>
        /// vehicleController is only assigned in the physics phase, so the computation reads the VP
        /// controller cached there.
        /// </summary>
        public override float TheoricalBrakingDistanceInMeters()
        {
            theoricalBrakingDistanceInMeters = Utils.TheoricalBrakingDistanceInMeters(vehicleController);
            return theoricalBrakingDistanceInMeters;
        }
        public override float MaxSpeedInKilometersPerHour()
        {
            return maxSpeedInKmPerHour;
        }

        protected override void InitComponentsWithoutDependencies()
        {
            base.InitComponentsWithoutDependencies();
            // A null fifth wheel, fork or spreader is skipped by AddInteriorComponent, so vehicles
            // without them simply lack those keys.
            AddInteriorComponent(typeof(IFifthWheel), fifthWheel);
            // The same Fork object is registered under three interface keys, so lookups by IFork,
            // ILifter or ILiftAGXSensorController all return it.
            Fork fork = GetComponentInChildren<Fork>(true);
            AddInteriorComponent(typeof(IFork), fork);
            AddInteriorComponent(typeof(ISpreader), GetComponentInChildren<Spreader>(true));
            AddInteriorComponent(typeof(ILifter), fork);
            AddInteriorComponent(typeof(ComponentBasedModel.ILiftAGXSensorController), fork);
        }


        protected override void InitVehiclePhysicsDependencyComponents()
        {
            base.InitVehiclePhysicsDependencyComponents();
            // A direct cast, so a physics base that is not a VPVehicleController throws
            // InvalidCastException here, unlike the pattern match in RigidFrameHaulerVehicle.
            vehicleController = (VPVehicleController)vehicleBase;
            maxSpeedInKmPerHour = Utils.MaxSpeedInKmPerHour(vehicleController);


            // Injection comes before registration, so an empty gearbox field throws before
            // anything is added for it.
            InjectVehiclePhysics(gearboxController);
            AddInteriorComponent(typeof(IGearbox), gearboxController);
            AddToInternalDependencies(gearboxController);


            InjectVehiclePhysics(gearPreselector);
            AddInteriorComponent(typeof(IGearPreselector), gearPreselector);


            engine = new Engine();
            AddInteriorComponent(typeof(IEngine), engine);
            AddToInternalDependencies(engine);
            InjectVehiclePhysics(engine);

            Retarder retarder = new Retarder();
            AddInteriorComponent(typeof(IRetarder), retarder);
            AddToInternalDependencies(retarder);
            InjectVehiclePhysics(retarder);

            // A Chains component on this same GameObject selects the pickup variant; both variants
            // sit under the IAids key, but only the plain one is kept in the aids field.
            if (GetComponent<Chains>())
            {
                PickupAidsController pickAids = new PickupAidsController();
                AddInteriorComponent(typeof(IAids), pickAids);
                InjectVehiclePhysics(pickAids);
            }
            else
            {
                aids = new AidsController();
                AddInteriorComponent(typeof(IAids), aids);
                InjectVehiclePhysics(aids);

            }
            // These three children are optional: a missing one is neither registered nor injected.
            speedControl = GetComponentInChildren<SpeedControlDevice>(true);
            AddInteriorComponent(typeof(ISpeedControlDevice), speedControl);
            InjectVehiclePhysics(speedControl,true);

            rabbitTurtleControl = GetComponentInChildren<RabbitTurtleControl>(true);
            AddInteriorComponent(typeof(IRabbitTurtleControl), rabbitTurtleControl);
            InjectVehiclePhysics(rabbitTurtleControl,true);

            snowPlowController = GetComponentInChildren<SnowPlow>(true);
            AddInteriorComponent(typeof(ISnowPlow), snowPlowController);
            InjectVehiclePhysics(snowPlowController,true);



            breakDownController = GetComponentInChildren<Breakdown.IBreakdownController>(true);
            AddInteriorComponent(typeof(Breakdown.IBreakdownController), breakDownController);
            breakDownController.Init();//Here it is because no Injection is made.



        }

        protected override void InitVehicleDependencyComponents()
        {

            base.InitVehicleDependencyComponents();

            // cargoManager was found by the base during the earlier physics phase, so it is known
            // here; the suspension modifier is only configured when the vehicle carries cargo.
            if (cargoManager != null)
            {

               
                suspensionModifier.Setup(VehicleBase, cargoManager);
            }

            ignitionController = new IgnitionController();
            AddInteriorComponent(typeof(IIgnitionController), ignitionController);
            InjectVehicle(ignitionController);

            fuelTank = GetComponentInChildren<FuelTank>(true);
            AddInteriorComponent(typeof(IFuelTank), fuelTank);
            InjectVehicle(fuelTank);

            // Each CreateIf factory may return null when the vehicle lacks that equipment, and
            // AddInteriorComponent then leaves the key out.
            wheelLoaderController = WheelLoader.CreateIfWheelLoader(this);
            AddInteriorComponent(typeof(IWheelLoader), wheelLoaderController);

            dumperController = Dumper.CreateIfDumper(this);
            AddInteriorComponent(typeof(IDumper), dumperController);

            excavatorController = Excavator.CreateIfExcavator(this);
            if (excavatorController != null)
            {
                // Unlike the other factory results, the excavator also gets this vehicle set on
                // it, and only when it exists.
                excavatorController.SetVehicle(this);
               AddInteriorComponent(typeof(IExcavator), excavatorController);
            }

            backhoeLoaderController = BackhoeLoader.CreateIfBackhoeLoader(this);
            AddInteriorComponent(typeof(IBackhoeLoader), backhoeLoaderController);

            inclinometerController = InclinometerController.CreateIfPickup(this);
            AddInteriorComponent(typeof(IInclinometer), inclinometerController);

            transferController = TransferController.CreateIfPickup(this);
            AddInteriorComponent(typeof(ITransfer), transferController);

            stabilizersController = Stabilizers.CreateIfVehicleHasStabilizers(this);
            AddInteriorComponent(typeof(IStabilizers), stabilizersController);


            // The sensor controller is injected without the optional flag, so a SensorController
            // child is required; the ramp control may be missing.
            sensorController = GetComponentInChildren<Sensor.SensorController>(true);
            AddInteriorComponent(typeof(Sensor.ISensorController), sensorController);
            InjectVehicle(sensorController);

            RampControl rampControl = GetComponentInChildren<RampControl>(true);
            AddInteriorComponent(typeof(IRampControl), rampControl);
            InjectVehicle(rampControl, true);

            
            AddInteriorComponent(typeof(IDoorCollection), doors);
            InjectVehicle(doors);
        }

        /// <summary>
        /// After the base links both vehicles, the towed vehicle's ICargo, if any, is passed to
        /// this vehicle's suspension modifier together with this vehicle's physics.
        /// GetInteriorComponent returns null while the towed vehicle is not ready, which skips the
        /// setup.
        /// </summary>
        public override void SetVehicleBehind(Vehicle v)
        {
            base.SetVehicleBehind(v);
            ICargo iCargo = v.GetInteriorComponent<ICargo>();

            if (iCargo != null)
            {
                suspensionModifier.Setup(vehicleBase, iCargo);
            }

        }
        /// <summary>
        /// Per-frame order: preselector tick, sleep criteria choice, then engine tick.
        /// </summary>
        private void Update()
        {
            gearPreselector.Update();
            SleepWheelPatch();
        engine.Update();
        }

        /// <summary>
        /// Picks the physics sleep criteria from four VP data bus values. Raw bus integers are
        /// divided by 10000 before comparison, so a raw rpm of 15000 reads 1.5 and passes the 0.1
        /// test, and a raw speed of 8000 reads 0.8, under 0.9. Relaxed is chosen only when parking
        /// and ignition are non-zero and both numeric tests pass.
        /// </summary>
        private void SleepWheelPatch()
        {
            // With no physics base the current criteria are left untouched.
            if (VehicleBase == null) return;

            int parkingStatus = VehicleBase.data.Get(1, 3);
            float rpmStatus = VehicleBase.data.Get(0, 1) / 10000f;
            int ignitionStatus = VehicleBase.data.Get(1, 12);
            float speed = VehicleBase.data.Get(0, 4) / 10000f;

            if (parkingStatus != 0 && rpmStatus > 0.1f && ignitionStatus != 0 && speed < 0.9)
            {
                VehicleBase.vehicleSleepCriteria = VehiclePhysics.VehicleBase.VehicleSleepCriteria.Relaxed;
                return;
            }
            // Any failed condition falls through to Strict, so the setting is rewritten each
            // frame.
            VehicleBase.vehicleSleepCriteria = VehiclePhysics.VehicleBase.VehicleSleepCriteria.Strict;
        }
    }
}
