// Stand-in for Vehicle Physics Pro's InputData: the ids of the Channel.Input values on the data bus.
// Pedals and steering are stored as value * 10000 (ratios); gears and the key as plain integers.
namespace VehiclePhysics
{
    public static class InputData
    {
        /// <summary>-10000 (full left) .. 10000 (full right).</summary>
        public const int Steering = 0;
        /// <summary>0 .. 10000.</summary>
        public const int Throttle = 1;
        /// <summary>0 .. 10000.</summary>
        public const int Brake = 2;
        /// <summary>0 .. 10000.</summary>
        public const int Handbrake = 3;
        /// <summary>0 .. 10000 (10000 = pedal fully pressed, clutch disengaged).</summary>
        public const int Clutch = 4;
        /// <summary>Manual gear: -1 reverse, 0 neutral, 1.. forward gears.</summary>
        public const int ManualGear = 5;
        /// <summary>Automatic gear mode: a Gearbox.AutomaticGear value.</summary>
        public const int AutomaticGear = 6;
        /// <summary>Gear shift request (+1 up, -1 down); the gearbox consumes it and puts it back to 0.</summary>
        public const int GearShift = 7;
        /// <summary>Retarder lever position.</summary>
        public const int Retarder = 8;
        /// <summary>Ignition key: -1 stop, 0 on, 1 start.</summary>
        public const int Key = 9;

        public const int Count = 10;
    }
}
