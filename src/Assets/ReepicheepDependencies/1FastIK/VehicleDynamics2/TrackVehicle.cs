/*
 * Builds a tracked machine whose interior components are all created in the vehicle phase of the
 * base class's Init. It uses an ignition without engine, a FakeEngine and a NoEngineFuelTank, and
 * adds tracks, an optional excavator, blade and ripper and sensors. A bulldozer component is added
 * when the physics base is a bulldozer controller. The FakeEngine is ticked each frame and
 * repositioned along with the vehicle.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class TrackVehicle : Vehicle
    {
        private FakeEngine engine;


        protected override void InitVehicleDependencyComponents()
        {
            base.InitVehicleDependencyComponents();

            IgnitionWithoutEngine ignition = new IgnitionWithoutEngine();
            AddInteriorComponent(typeof(IIgnitionController), ignition);
            InjectVehicle(ignition);

            // The FakeEngine receives this vehicle through InjectVehicle, not the physics base.
            engine = new FakeEngine(1.5f);
            AddInteriorComponent(typeof(IEngine), engine);
            InjectVehicle(engine);

            // Injected without the optional flag, so a NoEngineFuelTank child is required.
            NoEngineFuelTank fuelTank = GetComponentInChildren<NoEngineFuelTank>(true);
            AddInteriorComponent(typeof(IFuelTank), fuelTank);
            InjectVehicle(fuelTank);


            Tracks t = new Tracks();
            AddInteriorComponent(typeof(ITracks), t);
            InjectVehicle(t);

            Excavator excavator = Excavator.CreateIfExcavator(this);
            AddInteriorComponent(typeof(IExcavator), excavator);
            InjectVehicle(excavator, true);

            // Blade and ripper factories may return null, which leaves their keys unregistered.
            MachineryBlade blade = MachineryBlade.CreateIfMachineryBlade(this);
            AddInteriorComponent(typeof(IMachineryBlade), blade);

            Ripper ripper = Ripper.CreateIfRipper(this);
            AddInteriorComponent(typeof(IRipper), ripper);

            // The bulldozer exists only for a VPBulldozerController base and gets the physics base
            // set directly instead of through InjectVehiclePhysics.
            if (VehicleBase is VehiclePhysics.Specialized.VPBulldozerController)
            {
                Bulldozer bulldozer = new Bulldozer();
                bulldozer.SetVehiclePhysics(VehicleBase);
                AddInteriorComponent(typeof(IBulldozer), bulldozer);
            }

            Sensor.SensorController sc = GetComponentInChildren<Sensor.SensorController>(true);
            AddInteriorComponent(typeof(Sensor.ISensorController), sc);
            InjectVehicle(sc);


        }

        private void Update()
        {
            engine.Update();
        }

        /// <summary>
        /// The fake engine is repositioned after the base has moved the physics body and any cargo.
        /// </summary>
        public override void Reposition(Vector3 position, Quaternion rot)
        {
            base.Reposition(position, rot);
            engine.Reposition();
        }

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
