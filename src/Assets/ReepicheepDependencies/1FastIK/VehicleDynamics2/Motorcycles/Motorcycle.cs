/*
 * Sets up a motorcycle's interior components through the base class's three Init phases. A
 * kickstand is made first. The physics phase wires the gearbox set in the Inspector, aids, engine,
 * lean and fall-off components and separate front and rear brakes. The vehicle phase wraps that
 * same gearbox in a state machine and adds ignition, fuel tank, maneuvers and sensors.
 * Repositioning also resets the fall-off state.
 */
using UnityEngine;
using VehicleDynamics.Breakdown;

namespace VehicleDynamics
{
    public class Motorcycle : Vehicle
    {
        [SerializeField]
        private GearboxController gearboxController;
        private GearboxStateMachine gearboxStateMachine;
        private Engine engine;
        private Sensor.SensorController sensorController;
        private FuelTank fuelTank;
        private MotorcycleLeanWorkarround leanController;
        private Kickstand kickstand;
        private IgnitionController ignitionController;
        private ManeuverController maneuverController;
        private MotorcycleAidsController aids;
        private FallOffGenerator fallOffGenerator;
        private FrontBrakes frontBrakes;
        private RearBrakes rearBrakes;

        /// <summary>
        /// The kickstand needs neither the physics base nor the vehicle, so it belongs to the first
        /// phase.
        /// </summary>
        protected override void InitComponentsWithoutDependencies()
        {
            base.InitComponentsWithoutDependencies();
            kickstand = new Kickstand();
            AddInteriorComponent(typeof(IKickstand), kickstand);
        }

        protected override void InitVehiclePhysicsDependencyComponents()
        {
            base.InitVehiclePhysicsDependencyComponents();
            // The gearbox is registered and queued for internal refresh before injection;
            // injection is not optional, so an empty Inspector field throws here.
            AddInteriorComponent(typeof(IGearbox), gearboxController);
            AddToInternalDependencies(gearboxController);
            InjectVehiclePhysics(gearboxController);

            aids = new MotorcycleAidsController();
            AddInteriorComponent(typeof(IAids), aids);
            InjectVehiclePhysics(aids);

            engine = new Engine();
            AddInteriorComponent(typeof(IEngine), engine);
            AddToInternalDependencies(engine);
            InjectVehiclePhysics(engine);

            // Lean and fall-off components come from children and are injected without the
            // optional flag, so both children must exist.
            leanController = GetComponentInChildren<MotorcycleLeanWorkarround>(true);
            AddInteriorComponent(typeof(IMotorcycleLean), leanController);
            InjectVehiclePhysics(leanController);

            fallOffGenerator = GetComponentInChildren<FallOffGenerator>(true);
            AddInteriorComponent(typeof(IFallOff), fallOffGenerator);
            InjectVehiclePhysics(fallOffGenerator);

            // Front and rear brakes are registered under their own keys, beside the base's shared
            // IBrakes entry.
            frontBrakes = new FrontBrakes();
            AddInteriorComponent(typeof(IFrontBrakes), frontBrakes);
            InjectVehiclePhysics(frontBrakes, true);

            rearBrakes = new RearBrakes();
            AddInteriorComponent(typeof(IRearBrakes), rearBrakes);
            InjectVehiclePhysics(rearBrakes, true);
        }

        protected override void InitVehicleDependencyComponents()
        {
            base.InitVehicleDependencyComponents();

            // The state machine wraps the gearbox controller that was already injected in the
            // earlier physics phase.
            gearboxStateMachine = new GearboxStateMachine(gearboxController);
            AddInteriorComponent(typeof(IGearStateMachine), gearboxStateMachine);


            ignitionController = new IgnitionController();
            AddInteriorComponent(typeof(IIgnitionController), ignitionController);
            InjectVehicle(ignitionController);

            fuelTank = GetComponentInChildren<FuelTank>(true);
            AddInteriorComponent(typeof(IFuelTank), fuelTank);
            // The fuel tank is optional here, so a motorcycle without a FuelTank child still
            // initialises.
            InjectVehicle(fuelTank,true);

            maneuverController = GetComponentInChildren<ManeuverController>(true);
            AddInteriorComponent(typeof(IManeuver), maneuverController);
            InjectVehicle(maneuverController);

            sensorController = GetComponentInChildren<Sensor.SensorController>(true);
            AddInteriorComponent(typeof(Sensor.ISensorController), sensorController);
            InjectVehicle(sensorController);
        }

        #region overrides
        /// <summary>
        /// After the base moves the physics body and any cargo, GetUp is called on the fall-off
        /// generator, which must therefore have been found during Init.
        /// </summary>
        public override void Reposition(Vector3 position, Quaternion rot)
        {
            base.Reposition(position, rot);
            fallOffGenerator.GetUp();

        }

        public override float TheoricalBrakingDistanceInMeters()
        {
            return Utils.TheoricalBrakingDistanceInMeters(vehicleBase);
        }
        /// <summary>
        /// A fixed value, while the braking distance is computed from the physics base on each
        /// call.
        /// </summary>
        public override float MaxSpeedInKilometersPerHour()
        {
            return 50;
        }
        #endregion
    }

}
