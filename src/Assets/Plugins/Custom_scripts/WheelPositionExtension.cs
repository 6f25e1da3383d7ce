/*
 * Casts the project's WheelPosition to the library's WheelPos by underlying value, so both enums
 * must stay numerically aligned.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public static class WheelPositionExtension
    {
        public static VehicleBase.WheelPos Translate2VehicleBaseWheelPos(this VehicleDynamics.WheelPosition me)
        {
            return (VehicleBase.WheelPos) me;
        }
    }
}
