using UnityEngine;

namespace VehicleDynamics.Sensor
{
    /// <summary>
    /// Puts to zero the readings whose size is below a threshold, so that a sensor at rest reads nothing.
    /// </summary>
    public static class DeadbandFilter
    {
        public static float Filter(float value, float threshold)
        {
            return Mathf.Abs(value) < threshold ? 0f : value;
        }

        public static Vector3 Filter(Vector3 value, float threshold)
        {
            return new Vector3(Filter(value.x, threshold), Filter(value.y, threshold), Filter(value.z, threshold));
        }
    }
}
