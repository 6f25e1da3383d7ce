// Stand-in for Vehicle Physics Pro's VehicleData: the ids of the Channel.Vehicle values the vehicle writes on the data bus.
namespace VehiclePhysics
{
    public static class VehicleData
    {
        /// <summary>Forward speed in m/s * 1000.</summary>
        public const int Speed = 0;
        /// <summary>Engine rpm * 1000.</summary>
        public const int EngineRpm = 1;
        /// <summary>1 when the engine has stalled.</summary>
        public const int EngineStalled = 2;
        /// <summary>1 while the engine is running.</summary>
        public const int EngineWorking = 3;
        /// <summary>1 while the starter is cranking.</summary>
        public const int EngineStarting = 4;
        /// <summary>Part of the full throttle torque the engine gives * 1000.</summary>
        public const int EngineLoad = 6;
        /// <summary>Engine torque in Nm * 1000.</summary>
        public const int EngineTorque = 7;
        /// <summary>Engine power in kW * 1000.</summary>
        public const int EnginePower = 8;
        /// <summary>Engine intake flow (fuel and air) in kg/h * 1000.</summary>
        public const int EngineFuelRate = 9;
        /// <summary>Engaged gear: -1 reverse, 0 neutral, 1.. forward.</summary>
        public const int GearboxGear = 12;
        /// <summary>Automatic gear mode (Gearbox.AutomaticGear).</summary>
        public const int GearboxMode = 13;
        /// <summary>1 while a gear shift is in progress.</summary>
        public const int GearboxShifting = 14;
    }
}
