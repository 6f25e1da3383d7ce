// Stand-in for Vehicle Physics Pro's VPTwoWheelController: a motorcycle (a VPVehicleController with the balance settings
// of a two-wheeled vehicle).
namespace VehiclePhysics
{
    public class VPTwoWheelController : VPVehicleController
    {
        public bool forceKeepVertical = true;
        public bool autoEquilibrium = true;
        public float equilibriumFactor = 1.0f;
    }
}
