/*
 * Converts gearbox type and automatic gear enums in both directions between the project and the
 * VehiclePhysics library. Each conversion is a plain numeric cast, with no lookup table. A member
 * added or reordered on only one side would therefore map to the wrong member or to an unnamed
 * value.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics {
    public static class GearboxEnumUtils
    {

        public static VehiclePhysics.Gearbox.Type ToVPGearboxType(this GearboxType t)
        {
            return (VehiclePhysics.Gearbox.Type) t;
        }
        public static VehicleDynamics.GearboxType ToGearboxType(this VehiclePhysics.Gearbox.Type t)
        {
            return (VehicleDynamics.GearboxType) t;
        }
        public static VehiclePhysics.Gearbox.AutomaticGear ToVPAutomaticGear(this VehicleDynamics.GearboxAutomaticGear t)
        {
            return (VehiclePhysics.Gearbox.AutomaticGear) t;
        }
        public static VehicleDynamics.GearboxAutomaticGear ToAutomaticGear(this VehiclePhysics.Gearbox.AutomaticGear t)
        {
            return (VehicleDynamics.GearboxAutomaticGear) t;
        }
    }
}
