// Stand-in for Vehicle Physics Pro's VPTwoWheelController: a motorcycle (a VPVehicleController with the balance settings
// of a two-wheeled vehicle). A motorbike turns by leaning: the yaw rate its rigidbody has been given (by the lean
// control) is kept rather than taken from the steer angle.
using UnityEngine;

namespace VehiclePhysics
{
    public class VPTwoWheelController : VPVehicleController
    {
        public bool forceKeepVertical = true;
        public bool autoEquilibrium = true;
        public float equilibriumFactor = 1.0f;

        protected override float YawRate(Rigidbody rb, float forwardSpeed, float steerAngle)
        {
            return Vector3.Dot(rb.angularVelocity, transform.up);
        }
    }
}
