// Stand-in for Unity's WheelCollider: a wheel's settings (radius, suspension distance, torques) kept as set; it
// rolls nothing, so its rpm stays as set.
namespace UnityEngine
{
    public class WheelCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float suspensionDistance { get; set; } = 0.3f;
        public float mass { get; set; } = 20f;
        public float wheelDampingRate { get; set; } = 0.25f;
        public float forceAppPointDistance { get; set; }
        public float motorTorque { get; set; }
        public float brakeTorque { get; set; }
        public float steerAngle { get; set; }
        public float rpm { get; set; }
        public bool isGrounded => false;

        public override Bounds bounds => WorldBox(center, Vector3.one * (2f * radius));

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.TransformPoint(center);
            quat = transform.rotation;
        }
    }
}
