// Stand-in for Vehicle Physics Pro's Brakes: the brake settings of a vehicle controller (torques per wheel) and the
// rolling resistance the stand-in's plain longitudinal model adds to them.
namespace VehiclePhysics
{
    public class Brakes
    {
        [System.Serializable]
        public class Settings
        {
            /// <summary>Brake torque (Nm) of each wheel at full brake input.</summary>
            public float maxBrakeTorque = 2000.0f;
            /// <summary>Brake torque (Nm) of each rear wheel at full handbrake input.</summary>
            public float handbrakeTorque = 2000.0f;
            /// <summary>Rolling resistance coefficient of the tires (force per weight).</summary>
            public float rollingResistance = 0.01f;
        }
    }
}
