/*
 * Exposes a vehicle's rearmost WheelLoaderControl as a ripper, mirroring the front-most search in
 * MachineryBlade. A vehicle with a single loader control therefore yields a ripper and a blade
 * that wrap the same control. Construction goes only through CreateIfRipper, which returns null
 * when no control exists.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics {
    public class Ripper : WheelLoaderWrapperBase, IRipper {

        public static Ripper CreateIfRipper(Vehicle vehicle) {
            var wheelLoaderControl = GetBackWheelLoader(vehicle.VehicleBase);
            if (wheelLoaderControl != null) {
                var engine = vehicle.GetInteriorComponent<IEngine>();
                return new Ripper(wheelLoaderControl, engine);
            }
            return null;
        }
        /// <summary>
        /// Picks the control whose boom joint has the smallest local z, meaning the furthest back.
        /// On equal z, the first one found wins.
        /// </summary>
        private static WheelLoaderControl GetBackWheelLoader(VehicleBase vehicleBase) {
            WheelLoaderControl foundWheelLoaderControl = null;
            float minZ = float.PositiveInfinity;
            foreach (var wheelLoader in vehicleBase.GetComponentsInChildren<WheelLoaderControl>(true)) {
                var boomJoint = wheelLoader.boomJoint.transform;
                var boomJointLocalPos = vehicleBase.transform.InverseTransformPoint(boomJoint.position);
                if (boomJointLocalPos.z < minZ) {
                    minZ = boomJointLocalPos.z;
                    foundWheelLoaderControl = wheelLoader;
                }
            }
            return foundWheelLoaderControl;
        }

        private Ripper(WheelLoaderControl wheelLoaderControl, IEngine engine) : base(wheelLoaderControl, engine) {
        }
    }
}
