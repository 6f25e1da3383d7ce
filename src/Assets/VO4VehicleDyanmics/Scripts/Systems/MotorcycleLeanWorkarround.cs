/*
 * Adds lean-based steering to a two-wheel physics vehicle in place of the controller's own
 * balancing. SetVehiclePhysics turns the controller's upright aids off and enables this component.
 * On each physics step, once the controller is initialized, it applies a righting torque, sets the
 * front steering limit and the rear steering angle from speed, and freezes roll while leaning.
 * Above 2 m/s it also sets the yaw rate and a side force from a lean angle of LeanInput × 30°. The
 * component stays disabled from Awake until SetVehiclePhysics runs.
 */
using UnityEngine;
using EdyCommonTools;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class MotorcycleLeanWorkarround : MonoBehaviour, IVehiclePhysicsReliant, IMotorcycleLean
    {
        /// <summary>
        /// 120 km/h in m/s, about 33.3; speeds at or above this count as normalized 1.
        /// </summary>
        public float maxSpeed = 120f / 3.6f;

        public bool doConstraints = true;
        public float threshold = 0.1f;

        public bool doAngularSpeed = true;
        public float sideForceFactor = 1;
        public float angularSpeedFactor = 1f;

        public bool doKeepVertical = true;
        public float keepVerticalFactor = 1f;
        public ForceMode mode = ForceMode.VelocityChange;


        public WheelTurn frontWheel;

        [System.Serializable]
        public class WheelTurn
        {
            public int index;
            public float maxAngle;
            public float bias;
            public float cachedValue;

            /// <summary>
            /// The lerp input is 1 − speedNorm, so it falls from 1 at standstill to 0 at or above
            /// maxSpeed, and bias shapes the curve between them.
            /// </summary>
            public float GetSteerAngle(float speedNorm)
            {
                speedNorm = Mathf.Min(1f, speedNorm);
                float angle = BiasedRatio.BiasedLerpRaw(1f - speedNorm, bias) * maxAngle;
                cachedValue = angle;
                return angle;
            }
        }
        public WheelTurn rearWheel;
        private VPTwoWheelController motorcycle;
        private Rigidbody rb;

        public float LeanInput { get; set; }
        public float BankAngle { get; private set; }
        public float SpeedNorm { get; private set; }




        void Awake()
        {
            // Disabled so that FixedUpdate cannot run before SetVehiclePhysics has set motorcycle
            // and rb.
            enabled = false;
        }

        

        public void SetVehiclePhysics(VehicleBase v)
        {
            motorcycle = (VPTwoWheelController)v;
            rb = motorcycle.cachedRigidbody;

            motorcycle.forceKeepVertical = false;
            motorcycle.equilibriumFactor = 0f;
            motorcycle.autoEquilibrium = false;

            // The rear wheel's index comes from the controller's wheel lookup.
            rearWheel.index = motorcycle.GetWheelIndex(1, VehicleBase.WheelPos.Default);
            enabled = true;
        }


        public void FixedUpdate()
        {
            if (!motorcycle.initialized)
                return;

            KeepVertical();

            float speed = motorcycle.speed;
            SpeedNorm = speed / maxSpeed;
            UpdateFrontWheel();
            UpdateRearWheel();
            UpdateConstraints();
            UpdateAngularSpeed();
        }

        private void KeepVertical()
        {
            BankAngle = motorcycle.cachedTransform.localRotation.GetRoll();

            if (doKeepVertical)
            {
                // The torque acts about the local forward axis, opposite to the current roll and
                // in proportion to BankAngle.
                rb.AddRelativeTorque(-keepVerticalFactor * BankAngle * Vector3.forward, mode);
            }
        }


        private void UpdateConstraints()
        {
            if (!doConstraints)
                return;

            // Roll is frozen while the lean input is beyond threshold; otherwise every constraint
            // is cleared, including any set elsewhere.
            if (Mathf.Abs(LeanInput) > threshold)
            {
                rb.constraints = RigidbodyConstraints.FreezeRotationZ;
            }
            else
            {
                rb.constraints = RigidbodyConstraints.None;
            }
        }

        private void UpdateAngularSpeed()
        {
            if (!doAngularSpeed)
                return;

            float angle = LeanInput * 30f;
            float speed = motorcycle.speed;

            if (speed < 2f)
                return;

            // Fades the effect in from 0 at 2 m/s to full at 5 m/s.
            float speedFactor = (Mathf.InverseLerp(2f, 5f, speed));


            float tan = Mathf.Tan(angle * Mathf.Deg2Rad);
            // Computes g·tanθ/v, the yaw rate of a steady turn at bank angle θ. LeanInput 0.5
            // gives 15°, tan ≈ 0.268, and at 10 m/s about 0.263 rad/s.
            float centripetalAcceleration = 9.81f * tan / speed;
            centripetalAcceleration *= speedFactor;
            float newAngularSpeedY = centripetalAcceleration * angularSpeedFactor;
            // Only the local y component is replaced; the local x and z angular velocity are kept.
            Vector3 businessAngularVelocity = transform.InverseTransformDirection(rb.angularVelocity);
            businessAngularVelocity.y = newAngularSpeedY;
            rb.angularVelocity = transform.TransformDirection(businessAngularVelocity);

            // The force is mass × speed × yaw rate, scaled by sideForceFactor; continuing the
            // example with a mass of 200 kg gives about 526 N.
            float calculatedSideForce = rb.mass * speed * centripetalAcceleration * sideForceFactor;
            rb.AddRelativeForce(Vector3.right * calculatedSideForce);
        }


        private void UpdateFrontWheel()
        {
            float steerAngle = frontWheel.GetSteerAngle(SpeedNorm);
            // Changes the controller's steering limit on each step, not the steering angle itself.
            motorcycle.maxSteerAngle = steerAngle;
        }

        private void UpdateRearWheel()
        {
            var steer = motorcycle.wheelState[rearWheel.index];
            float angle = rearWheel.GetSteerAngle(SpeedNorm);
            // The rear wheel steers opposite to the lean input, by the speed-scaled angle.
            steer.steerAngle = -LeanInput * angle;
        }

    }
}
