// Stand-in for Vehicle Physics Pro's VPDieselElectricController: a diesel-electric hauler (mining truck). Keeps its
// speed control settings (auto speed mode, cruise / retarder speeds, speed limits, brake switches) and makes the Engine
// block; the automatic mode input (InputData.AutomaticGear) is copied to the gearbox mode on the bus.
namespace VehiclePhysics.Specialized
{
    public class VPDieselElectricController : VehicleBase
    {
        public enum AutoSpeedMode { Off, Retarder, Cruise }

        public Engine.Settings engine = new Engine.Settings();
        public float motorReductionRatio = 30.0f;

        public AutoSpeedMode autoSpeedMode = AutoSpeedMode.Off;
        public float autoRetarderSpeedKph = 20.0f;
        public float cruiseControlSpeedKph = 20.0f;

        public bool forwardSpeedLimit = false;
        public float forwardSpeedLimitKph = 60.0f;
        public float reverseSpeedLimitKph = 10.0f;

        public bool loadDumpBrakeSwitch = false;
        public bool parkingBrakeSwitch = false;

        protected override void OnInitialize()
        {
            AddInternalObject(new Engine(engine));
        }

        protected override void DoUpdateBlocks(float deltaTime)
        {
            base.DoUpdateBlocks(deltaTime);
            data.Set(Channel.Vehicle, VehicleData.GearboxMode, data.Get(Channel.Input, InputData.AutomaticGear));
            data.Set(Channel.Vehicle, VehicleData.GearboxShifting, 0);
        }
    }
}
