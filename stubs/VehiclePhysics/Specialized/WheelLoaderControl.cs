// Stand-in for Vehicle Physics Pro's WheelLoaderControl: moves the boom and bucket of a loader (inputs -1 .. 1 move
// the positions 0 .. 1 at their rates) and turns the articulated steering joint from the steering input of the data bus.
using UnityEngine;

namespace VehiclePhysics.Specialized
{
    public class WheelLoaderControl : VehicleBehaviour
    {
        public VPVehicleJoint boomJoint;
        public VPVehicleJoint bucketJoint;
        public VPVehicleJoint steeringJoint;

        public float minBoomAngle = -30.0f;
        public float maxBoomAngle = 45.0f;
        public float minBucketAngle = -45.0f;
        public float maxBucketAngle = 60.0f;
        public float maxSteeringAngle = 40.0f;

        public float boomRate = 0.3f;
        public float bucketRate = 0.5f;
        /// <summary>Steering speed: fraction of the full range per second.</summary>
        public float steeringRate = 0.5f;

        [Range(0.0f, 1.0f)] public float startBoomPosition = 0.2f;
        [Range(0.0f, 1.0f)] public float startBucketPosition = 0.5f;

        [Range(-1.0f, 1.0f)] public float boomInput = 0.0f;
        [Range(-1.0f, 1.0f)] public float bucketInput = 0.0f;

        float m_boomPosition;
        float m_bucketPosition;
        float m_steeringPosition;
        bool m_firstRun;

        public float boomPosition => m_boomPosition;
        public float bucketPosition => m_bucketPosition;
        /// <summary>Steering position, -1 (full left) .. 1 (full right).</summary>
        public float steeringPosition => m_steeringPosition;

        public override void OnEnableVehicle()
        {
            m_boomPosition = startBoomPosition;
            m_bucketPosition = startBucketPosition;
            m_steeringPosition = 0.0f;
            m_firstRun = true;
        }

        public override void FixedUpdateVehicle()
        {
            m_boomPosition = Mathf.Clamp01(m_boomPosition + boomInput * boomRate * Time.deltaTime);
            m_bucketPosition = Mathf.Clamp01(m_bucketPosition + bucketInput * bucketRate * Time.deltaTime);

            float steeringInput = Mathf.Clamp(vehicle.data.Get(Channel.Input, InputData.Steering) / 10000.0f, -1.0f, 1.0f);
            m_steeringPosition = Mathf.MoveTowards(m_steeringPosition, steeringInput, steeringRate * 2.0f * Time.deltaTime);

            UpdateJoint(boomJoint, Mathf.Lerp(minBoomAngle, maxBoomAngle, m_boomPosition), Vector3.right);
            UpdateJoint(bucketJoint, Mathf.Lerp(minBucketAngle, maxBucketAngle, m_bucketPosition), Vector3.right);
            UpdateJoint(steeringJoint, m_steeringPosition * maxSteeringAngle, Vector3.up);

            m_firstRun = false;
        }

        void UpdateJoint(VPVehicleJoint joint, float angle, Vector3 axis)
        {
            if (joint == null) return;
            joint.targetRotation = Quaternion.AngleAxis(-angle, axis) * joint.referenceRotation;
            if (m_firstRun)
                joint.transform.localRotation = Quaternion.AngleAxis(angle, axis);
        }
    }
}
