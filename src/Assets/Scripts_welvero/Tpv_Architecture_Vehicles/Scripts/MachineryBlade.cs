/*
 * Exposes a vehicle's front loader arm as a machinery blade. The factory searches the vehicle's
 * WheelLoaderControl children, including inactive ones, and picks the one whose boom joint sits
 * furthest forward in the vehicle's local space. It returns null if there are none. Lift and tilt
 * handling come from WheelLoaderWrapperBase; here they are only renamed as boom and bucket
 * positions.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics {
    public class MachineryBlade : WheelLoaderWrapperBase, IMachineryBlade {

        public static MachineryBlade CreateIfMachineryBlade(Vehicle vehicle) {
            var wheelLoaderControl = GetFrontWheelLoader(vehicle.VehicleBase);
            if (wheelLoaderControl != null) {
                var engine = vehicle.GetInteriorComponent<IEngine>();
                return new MachineryBlade(wheelLoaderControl, engine);
            }

            return null;
        }
        
        private static WheelLoaderControl GetFrontWheelLoader(VehicleBase vehicleBase) {
            WheelLoaderControl foundWheelLoaderControl = null;
            float maxZ = float.NegativeInfinity;
            foreach (var wheelLoader in vehicleBase.GetComponentsInChildren<WheelLoaderControl>(true)) {
                var boomJoint = wheelLoader.boomJoint.transform;
                // Converting the joint to the vehicle's local space makes "front" mean larger
                // local z, whatever the vehicle's world orientation.
                var boomJointLocalPos = vehicleBase.transform.InverseTransformPoint(boomJoint.position);
                // The strict comparison keeps the first control found when two boom joints share
                // the same z.
                if (boomJointLocalPos.z > maxZ) {
                    maxZ = boomJointLocalPos.z;
                    foundWheelLoaderControl = wheelLoader;
                }
            }
            return foundWheelLoaderControl;
        }

        public MachineryBlade(WheelLoaderControl backLoaderControl, IEngine engine) : base(backLoaderControl, engine) {
        }

        /// <summary>
        /// Boom and bucket positions are the base's lift and tilt positions under other names.
        /// </summary>
        public float BoomPosition => LiftPosition;
        public float BucketPosition => TiltPosition;
    }
}
