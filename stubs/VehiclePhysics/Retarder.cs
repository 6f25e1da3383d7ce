// Stand-in for Vehicle Physics Pro's Retarder block: keeps the retarder settings (found with GetInternalObject) and
// gives the braking torque of the retarder lever's position (InputData.Retarder, 0 off .. Positions at full torque) on
// the driveline, which the vehicle adds to its brakes.
using UnityEngine;

namespace VehiclePhysics
{
    public class Retarder : Block
    {
        [System.Serializable]
        public class Settings
        {
            public float maxTorque = 2000.0f;
            public float peakTorque = 1500.0f;
        }

        /// <summary>The lever's position that gives the full torque.</summary>
        public const int Positions = 5;

        public Settings settings;

        public Retarder(Settings settings)
        {
            this.settings = settings;
        }

        /// <summary>The braking torque (Nm) on the driveline at the lever's position.</summary>
        internal float Torque(DataBus data)
        {
            return settings.maxTorque * Mathf.Clamp01(data.Get(Channel.Input, InputData.Retarder) / (float)Positions);
        }
    }
}
