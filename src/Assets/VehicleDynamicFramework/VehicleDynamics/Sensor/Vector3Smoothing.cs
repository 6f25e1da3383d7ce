using UnityEngine;

namespace VehicleDynamics.Sensor
{
    /// <summary>
    /// Moving average of the last samples of a Vector3, to take the noise out of a sensor reading.
    /// </summary>
    [System.Serializable]
    public struct Vector3Smoothing
    {
        const int DefaultSamples = 10;

        /// <summary>How many samples are averaged.</summary>
        public int samples;

        Vector3[] buffer;
        Vector3 sum;
        int count;
        int next;

        public void Init()
        {
            if (samples <= 0) samples = DefaultSamples;
            buffer = new Vector3[samples];
            sum = Vector3.zero;
            count = 0;
            next = 0;
        }

        public Vector3 Smooth(Vector3 value)
        {
            if (buffer == null || buffer.Length == 0) Init();

            if (count == buffer.Length) sum -= buffer[next];
            else count++;

            buffer[next] = value;
            sum += value;
            next = (next + 1) % buffer.Length;

            return sum / count;
        }
    }
}
