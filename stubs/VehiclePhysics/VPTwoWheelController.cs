// Stand-in for Vehicle Physics Pro's VPTwoWheelController: a motorcycle (a VPVehicleController with the balance settings
// of a two-wheeled vehicle).
namespace VehiclePhysics
{
    public class VPTwoWheelController : VPVehicleController
    {
        public bool forceKeepVertical = true;
        public bool autoEquilibrium = true;
        public float equilibriumFactor = 1.0f;
        /// <summary>Steering angle of the front wheel at full steering input, in degrees.</summary>
        public float maxSteerAngle = 35.0f;
    }
}
