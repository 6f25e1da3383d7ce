/*
 * Configures a rigid-frame hauler with an electric-engine gearbox and ignition on top of the base
 * class's Init phases. The physics phase caches the maximum speed when the base is a
 * VPVehicleController and adds engine, gearbox, auto speed mode, hauler brakes and the breakdown
 * controller. The vehicle phase adds suspension setup for cargo, ignition, fuel tank, an optional
 * dumper and a safety speed limiter built around that dumper. Update runs the sleep criteria
 * choice and then ticks the engine, limiter, auto speed mode and brakes in that order.
 */
using UnityEngine;
using VehicleDynamics.Breakdown;

namespace VehicleDynamics
{
    public class RigidFrameHaulerVehicle : Vehicle
    {
        [SerializeField]
        private ElectricEngineGearboxController gearboxController;
        [SerializeField]
        private SuspensionModifier suspensionModifier;

        /// <summary>
        /// Stays at 0 when the physics base is not a VPVehicleController, because only the pattern
        /// match in the physics phase sets it.
        /// </summary>
        float maxSpeedInKmPerHour;
        float theoricalBrakingDistanceInMeters;
        Sensor.SensorController sensorController;
        FuelTank fuelTank;
        SafetySpeedLimiter safetySpeedlimiter;
        AutoSpeedMode autoSpeedMode;
        RigidFrameHaulerBrakes rigidFrameHaulerBrakes;
        ElectricEnginelIgnitionController ignitionController;
        Dumper dumperController;
        Engine engine;
        Breakdown.IBreakdownController breakDownController;

        public override float TheoricalBrakingDistanceInMeters()
        {
            theoricalBrakingDistanceInMeters = Utils.TheoricalBrakingDistanceInMeters(vehicleBase);
            return theoricalBrakingDistanceInMeters;

        }
        public override float MaxSpeedInKilometersPerHour()
        {
            return maxSpeedInKmPerHour;
        }

        /// <summary>
        /// Adds nothing beyond the base phase.
        /// </summary>
        protected override void InitComponentsWithoutDependencies()
        {
            base.InitComponentsWithoutDependencies();
           
        }


        protected override void InitVehiclePhysicsDependencyComponents()
        {
            base.InitVehiclePhysicsDependencyComponents();
            if (vehicleBase is VehiclePhysics.VPVehicleController vehicleController)
                maxSpeedInKmPerHour = Utils.MaxSpeedInKmPerHour(vehicleController);
            engine = new Engine();
            AddInteriorComponent(typeof(IEngine), engine);
            AddToInternalDependencies(engine);
            InjectVehiclePhysics(engine);

           
            // The electric gearbox comes from the Inspector and is injected without the optional
            // flag before registration, so an empty field throws.
            InjectVehiclePhysics(gearboxController);
            AddInteriorComponent(typeof(IGearbox), gearboxController);
            AddToInternalDependencies(gearboxController);

            autoSpeedMode = new AutoSpeedMode();
            AddInteriorComponent(typeof(IAutoSpeedMode), autoSpeedMode);
            InjectVehiclePhysics(autoSpeedMode);

            rigidFrameHaulerBrakes = new RigidFrameHaulerBrakes();
            AddInteriorComponent(typeof(IRigidFrameHaulerBrakes), rigidFrameHaulerBrakes);
            InjectVehiclePhysics(rigidFrameHaulerBrakes);


            // As with the other breakdown controllers, Init is called directly and throws if no
            // child implements IBreakdownController.
            breakDownController = GetComponentInChildren<Breakdown.IBreakdownController>(true);
            AddInteriorComponent(typeof(Breakdown.IBreakdownController), breakDownController);
            breakDownController.Init();//Here it is because no Injection is made.
        }

        protected override void InitVehicleDependencyComponents()
        {
            base.InitVehicleDependencyComponents();

            if (cargoManager != null)
            {

                suspensionModifier.Setup(VehicleBase, cargoManager);
            }

            // The electric-engine ignition goes under the generic IIgnitionController key, so
            // consumers look it up the same way as on combustion vehicles.
            ignitionController = new ElectricEnginelIgnitionController();
            AddInteriorComponent(typeof(IIgnitionController), ignitionController);
            InjectVehicle(ignitionController,false);

            fuelTank = GetComponentInChildren<FuelTank>(true);
            AddInteriorComponent(typeof(IFuelTank), fuelTank);
            InjectVehicle(fuelTank);

            // The dumper may be null, yet the safety speed limiter is still created and receives
            // whatever the factory returned.
            dumperController = Dumper.CreateIfDumper(this);
            AddInteriorComponent(typeof(IDumper), dumperController);

            safetySpeedlimiter = new SafetySpeedLimiter(dumperController);
            AddInteriorComponent(typeof(ISafetySpeedLimiter), safetySpeedlimiter);
            // The limiter gets physics injection in the vehicle phase; vehicleBase is set before
            // Init starts, so it is already available.
            InjectVehiclePhysics(safetySpeedlimiter,true);


            sensorController = GetComponentInChildren<Sensor.SensorController>(true);
            AddInteriorComponent(typeof(Sensor.ISensorController), sensorController);
            InjectVehicle(sensorController);
        }

        /// <summary>
        /// All ticked objects are created in Init, so Update depends on Init having run; the sleep
        /// criteria are chosen before any component ticks.
        /// </summary>
        private void Update()
        {


            SleepWheelPatch();

            engine.Update();

            safetySpeedlimiter.Update();

            autoSpeedMode.Update();
            rigidFrameHaulerBrakes.Update();
        }

        /// <summary>
        /// The same rule as MotorVehicle: raw bus integers are divided by 10000, so a raw rpm of
        /// 500 gives 0.05, fails the 0.1 test and selects Strict even when parked with ignition on.
        /// </summary>
        private void SleepWheelPatch()
        {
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
            VehicleBase.vehicleSleepCriteria = VehiclePhysics.VehicleBase.VehicleSleepCriteria.Strict;
        }
    }
}
