/*
 * Builds the interior component set for a hydraulically driven tracked machine on top of the
 * Vehicle base's three-phase Init. The physics phase creates the engine and hydraulic RPM control,
 * queues both for internal-dependency refresh and starts the breakdown controller. The later
 * vehicle phase adds ignition, fuel tank, tracks, excavator loader and sensors. Update then ticks
 * the engine each frame.
 */
namespace VehicleDynamics
{
    public class HydraulicTrackVehicle : Vehicle
    {
        private Engine engine;
        private FuelTank fuelTank;
        private HydraulicRPMControl hydraulicRPMControl;
        private Breakdown.IBreakdownController breakDownController;
        private TrackVehicleRabbitTurtleControl rabbitTurtleControl;

        protected override void InitVehicleDependencyComponents()
        {
            base.InitVehicleDependencyComponents();

            IgnitionController ic = new IgnitionController();
            AddInteriorComponent(typeof(IIgnitionController), ic);
            InjectVehicle(ic);

            fuelTank = GetComponentInChildren<FuelTank>(true);
            AddInteriorComponent(typeof(IFuelTank), fuelTank);
            InjectVehicle(fuelTank);

            HydraulicTracks t = new HydraulicTracks();
            AddInteriorComponent(typeof(ITracks), t);
            InjectVehicle(t);

            ExcavatorLoader excavator = new ExcavatorLoader();
            AddInteriorComponent(typeof(IExcavatorLoader), excavator);
            InjectVehicle(excavator,true);

            Sensor.SensorController sc = GetComponentInChildren<Sensor.SensorController>(true);
            AddInteriorComponent(typeof(Sensor.ISensorController), sc);
            InjectVehicle(sc);
        }

        protected override void InitVehiclePhysicsDependencyComponents()
        {
            base.InitVehiclePhysicsDependencyComponents();
            engine = new Engine();
            AddInteriorComponent(typeof(IEngine), engine);
            AddToInternalDependencies(engine);
            InjectVehiclePhysics(engine);


            hydraulicRPMControl = new HydraulicRPMControl();
            AddInteriorComponent(typeof(IHydraulicRPMControl), hydraulicRPMControl);
            AddToInternalDependencies(hydraulicRPMControl);
            InjectVehiclePhysics(hydraulicRPMControl);


            // The breakdown controller receives no injection and Init is called on it directly, so
            // a child implementing IBreakdownController must exist or this call throws
            // NullReferenceException.
            breakDownController = GetComponentInChildren<Breakdown.IBreakdownController>(true);
            AddInteriorComponent(typeof(Breakdown.IBreakdownController), breakDownController);
            breakDownController.Init();

            rabbitTurtleControl = GetComponentInChildren<TrackVehicleRabbitTurtleControl>(true);
            AddInteriorComponent(typeof(IRabbitTurtleControl), rabbitTurtleControl);
            InjectVehiclePhysics(rabbitTurtleControl,true);
        }

        /// <summary>
        /// The engine is only created in the physics phase of Init, so this per-frame tick depends
        /// on Init having run first.
        /// </summary>
        private void Update()
        {
            engine.Update();
        }

        /// <summary>
        /// Fixed values, not derived from the physics controller as the wheeled vehicle types do.
        /// </summary>
        public override float TheoricalBrakingDistanceInMeters()
        {
            return 2;
        }
        public override float MaxSpeedInKilometersPerHour()
        {
            return 1;
        }
    }
}
