using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// Makes a vehicle (a loaded trailer) roll over when it takes a curve too fast: while the lateral acceleration
    /// (forward speed times yaw rate) stays above the tipping threshold for a moment, a roll torque pushes the body
    /// towards the outside of the curve, growing with the excess of acceleration.
    /// </summary>
    public class RolloverGenerator : MonoBehaviour, IVehiclePhysicsReliant
    {
        [Tooltip("Lateral acceleration (m/s2) above which the vehicle starts to tip.")]
        [SerializeField] private float tippingAcceleration = 4f;
        [Tooltip("Seconds over the threshold before it tips.")]
        [SerializeField] private float timeToTip = 0.3f;
        [Tooltip("Roll torque per kg and per m/s2 of excess acceleration.")]
        [SerializeField] private float torquePerKg = 2f;

        private VehicleBase vehicle;
        private Rigidbody body;
        private float timeOverThreshold;

        public bool IsTipping { get; private set; }

        public void SetVehiclePhysics(VehicleBase vehicleBase)
        {
            vehicle = vehicleBase;
            body = vehicleBase.cachedRigidbody;
            timeOverThreshold = 0f;
            IsTipping = false;
        }

        private void FixedUpdate()
        {
            if (body == null || body.isKinematic) return;

            Transform t = vehicle.transform;
            float forwardSpeed = Vector3.Dot(body.velocity, t.forward);
            float yawRate = Vector3.Dot(body.angularVelocity, t.up);
            float lateralAcceleration = forwardSpeed * yawRate;
            float excess = Mathf.Abs(lateralAcceleration) - tippingAcceleration;

            timeOverThreshold = excess > 0f ? timeOverThreshold + Time.fixedDeltaTime : 0f;
            IsTipping = timeOverThreshold >= timeToTip;
            if (!IsTipping) return;

            // Turning right (positive yaw) throws the body to the left: roll about the forward axis towards it.
            float direction = Mathf.Sign(lateralAcceleration);
            body.AddTorque(t.forward * (direction * excess * torquePerKg * body.mass));
        }
    }
}
