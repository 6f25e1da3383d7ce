/*
 * Caches a VehicleBase found below or above it during Init and answers container lookups with it,
 * or null when it is not a T.
 */
using VehiclePhysics;

namespace VehicleDynamics.ComponentBasedModel
{
    public class VPPGetter : BaseVehicleComponent
    {
        private VehicleBase vehicle;

        public override void Init()
        {
            vehicle = GetComponentInChildren<VehicleBase>() ?? GetComponentInParent<VehicleBase>();
        }

        public override T GetVehicleComponent<T>()
        {
            return vehicle as T;
        }
    }
}
