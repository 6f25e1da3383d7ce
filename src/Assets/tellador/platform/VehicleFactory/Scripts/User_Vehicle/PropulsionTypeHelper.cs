/*
 * Connects a model's graphic wheels to the matching physics wheel colliders when the propulsion
 * type is Axle; any other type leaves the colliders unchanged. Each graphic axle is compared with
 * every physics axle by index. Each match copies the wheel, suspension and caliper transforms into
 * the collider, either for a single unique wheel or for the left and right pair.
 */
using VehicleDynamics;
using VehicleFactory;

namespace TellaDor.Vehicles {
    public static class PropulsionTypeHelper {
        public static void Solve(PropulsionType propulsionType, UnityEngine.GameObject model3D,
            VPPIntegration vehicleIntegration) {
            if (propulsionType == PropulsionType.Axle) {
                ResolveAxles(model3D.GetComponent<WheelsDescriptor>().axles,
                    vehicleIntegration.axlesIntegrationList);
            }
        }

        private static void ResolveAxles(System.Collections.Generic.IEnumerable<WheelsDescriptor.Axle> graphicAxles,
            System.Collections.Generic.IEnumerable<VPPIntegration.AxlePhysicIntegration> axlesIntegration) {
            foreach (var graphicAxle in graphicAxles) {
                foreach (var physicAxle in axlesIntegration) {
                    // Indices without a counterpart are skipped. If several physics axles share an
                    // index, each one is filled.
                    if (graphicAxle.index == physicAxle.axleIndex) {
                        FillPhysicAxle(graphicAxle, physicAxle);
                    }
                }
            }
        }

        private static void FillPhysicAxle(WheelsDescriptor.Axle graphicAxle, VPPIntegration.AxlePhysicIntegration physicAxle) {
            // The physics axle decides the layout, so the graphic axle must provide the matching
            // wheel fields.
            if (physicAxle.HasUniqueWheel) {
                FillPhysicWheel(graphicAxle.uniqueWheel, physicAxle.UniqueWheelCollider);
            }
            else {
                FillPhysicWheel(graphicAxle.leftWheel, physicAxle.LeftWheelCollider);
                FillPhysicWheel(graphicAxle.rightWheel, physicAxle.RightWheelCollider);
            }
        }
        
        private static void FillPhysicWheel(WheelsDescriptor.WheelDescriptor graphicWheel, VehiclePhysics.VPWheelCollider physicWheel) {
            physicWheel.wheelTransform = graphicWheel.wheel;
            physicWheel.suspensionTransform = graphicWheel.suspension;
            physicWheel.caliperTransform = graphicWheel.caliper;
        }
    }
}
