// Stand-in for Vehicle Physics Pro's TireFriction: the tire friction curve settings of a vehicle
// (peak: x = slip at the peak, y = friction coefficient at the peak).
using UnityEngine;

namespace VehiclePhysics
{
    [System.Serializable]
    public class TireFriction
    {
        [System.Serializable]
        public class Settings
        {
            public Vector2 peak = new Vector2(1.5f, 1.1f);
        }

        public Settings settings = new Settings();
    }
}
