// Stand-in for Vehicle Physics Pro's SpeedControl: the speed limiter settings of a vehicle controller.
namespace VehiclePhysics
{
    public class SpeedControl
    {
        [System.Serializable]
        public class Settings
        {
            public bool speedLimiter = false;
            /// <summary>Speed limit in m/s.</summary>
            public float speedLimit = 30.0f;
        }
    }
}
