// Stand-in for Edy's EdyCommonTools MathUtility: small math helpers used by Vehicle Physics Pro code.
using UnityEngine;

namespace EdyCommonTools
{
    public static class MathUtility
    {
        public static float FastAbs(float x)
        {
            return x < 0.0f ? -x : x;
        }

        /// <summary>Roll angle (rotation about the forward axis) of a rotation, in degrees, -180 .. 180.</summary>
        public static float GetRoll(this Quaternion rotation)
        {
            float roll = rotation.eulerAngles.z;
            return roll > 180.0f ? roll - 360.0f : roll;
        }
    }
}
