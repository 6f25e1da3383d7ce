// Stand-in for Vehicle Physics Pro's VPVehicleController: the standard wheeled vehicle. Keeps its drivetrain settings
// (engine, clutch, gearbox, retarder, differential, torque splitter, tires, speed control) and, when enabled, makes the
// Engine, Gearbox, Retarder and Differential blocks over them (so changes to these settings reach the blocks).
namespace VehiclePhysics
{
    public class VPVehicleController : VehicleBase
    {
        public Engine.Settings engine = new Engine.Settings();
        public Engine.ClutchSettings clutch = new Engine.ClutchSettings();
        public Gearbox.Settings gearbox = new Gearbox.Settings();
        public Retarder.Settings retarder = new Retarder.Settings();
        public Differential.Settings differential = new Differential.Settings();
        public TorqueSplitter.Settings torqueSplitter = new TorqueSplitter.Settings();
        public TireFriction tireFriction = new TireFriction();
        public SpeedControl.Settings speedControl = new SpeedControl.Settings();

        protected override void OnInitialize()
        {
            AddInternalObject(new Engine(engine, clutch));
            AddInternalObject(new Gearbox(gearbox));
            AddInternalObject(new Retarder(retarder));
            AddInternalObject(new Differential(differential));
        }
    }
}
