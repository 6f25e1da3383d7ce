// Stand-in for Vehicle Physics Pro's VPWheelCollider: a wheel of a vehicle (found by VehicleBase in its children) with
// its radius, spin position and the transforms it moves (wheel, suspension, caliper). No contact or suspension model.
using UnityEngine;

namespace VehiclePhysics
{
    public class VPWheelCollider : MonoBehaviour
    {
        public float radius = 0.4f;
        public float suspensionDistance = 0.2f;
        public float steerAngle = 0.0f;

        public Transform wheelTransform;
        public Transform suspensionTransform;
        public Transform caliperTransform;

        /// <summary>Spin position of the wheel in radians (0 .. 2 pi), advanced by the vehicle.</summary>
        public float angularPosition { get; set; }

        /// <summary>Contact point shown by the wheel (its lowest point when there is no ground contact).</summary>
        public RaycastHit visualHit
        {
            get { return new RaycastHit { point = transform.position - transform.up * radius, normal = transform.up }; }
        }

        /// <summary>Velocity of the given point relative to the ground body (if any), projected on the contact plane.</summary>
        public Vector3 GetTangentVelocity(Vector3 point, Vector3 normal, Rigidbody groundRigidbody)
        {
            Rigidbody rb = GetComponentInParent<Rigidbody>();
            Vector3 velocity = rb != null ? rb.GetPointVelocity(point) : Vector3.zero;
            if (groundRigidbody != null) velocity -= groundRigidbody.GetPointVelocity(point);
            return velocity - Vector3.Dot(velocity, normal) * normal;
        }
    }
}
