/*
 * Casts the library's VehicleSleepCriteria to the project's SleepCriteria by underlying value, so
 * the two enums must keep matching numbers.
 */
using UnityEngine;
using VehiclePhysics;
using VehicleBase = VehiclePhysics.VehicleBase;

namespace VehicleDynamics
{
    public static class SleepCriteriaExtension
    {
        public static VehicleDynamics.SleepCriteria Translate2SleepCriteria(this VehicleBase.VehicleSleepCriteria me)
        {
            return (VehicleDynamics.SleepCriteria) me;
        }
    }
}
