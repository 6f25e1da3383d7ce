// Stand-in for Unity's joints (Joint, FixedJoint, HingeJoint, ConfigurableJoint): components that keep the body
// they connect and their limits and motions. Each physics step a joint whose linear motion is locked puts its
// body's anchor back onto the connected body's anchor: the body turns about the anchor towards it when it can yaw
// (it is dragged along, as a trailer behind its tractor), and keeps its pose relative to the connected body when it
// cannot. Nothing else (limits, springs, motors, breaking) is simulated.
namespace UnityEngine
{
    public enum ConfigurableJointMotion { Locked = 0, Limited = 1, Free = 2 }

    /// <summary>The limit of a joint's limited angular motion, in degrees.</summary>
    public struct SoftJointLimit
    {
        public float limit;
    }

    public class Joint : Component
    {
        Quaternion? relativeRotation;

        /// <summary>Whether the joint holds its anchor on the connected anchor.</summary>
        internal virtual bool LocksPosition => true;

        /// <summary>Whether the body may turn about the vertical axis at the anchor.</summary>
        internal virtual bool CanYaw => false;

        /// <summary>Brings the body's anchor onto the connected anchor; false when the joint does not hold it.</summary>
        internal bool Follow(Rigidbody body)
        {
            if (connectedBody == null || !LocksPosition) return false;
            var target = connectedBody.transform.TransformPoint(connectedAnchor);
            if (CanYaw)
            {
                var from = Flat(body.transform.TransformPoint(anchor) - body.position);
                var to = Flat(target - body.position);
                if (from.sqrMagnitude > 1e-6f && to.sqrMagnitude > 1e-6f) body.rotation = Quaternion.FromToRotation(from, to) * body.rotation;
            }
            else
            {
                if (relativeRotation == null) relativeRotation = Quaternion.Inverse(connectedBody.rotation) * body.rotation;
                body.rotation = connectedBody.rotation * relativeRotation.Value;
            }

            body.position += target - body.transform.TransformPoint(anchor);
            return true;
        }

        static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0f, v.z);

        public Rigidbody connectedBody { get; set; }
        public Vector3 anchor { get; set; }
        public Vector3 connectedAnchor { get; set; }
        public bool autoConfigureConnectedAnchor { get; set; } = true;
        public Vector3 axis { get; set; } = Vector3.right;
        public float breakForce { get; set; } = Mathf.Infinity;
        public float breakTorque { get; set; } = Mathf.Infinity;
        public bool enableCollision { get; set; }
        public bool enablePreprocessing { get; set; } = true;
        public float massScale { get; set; } = 1f;
        public float connectedMassScale { get; set; } = 1f;
    }

    public class FixedJoint : Joint
    {
    }

    public class HingeJoint : Joint
    {
        internal override bool CanYaw => Mathf.Abs(Vector3.Dot(axis.normalized, Vector3.up)) > 0.9f;

        public bool useLimits { get; set; }
        public bool useMotor { get; set; }
        public bool useSpring { get; set; }
        public float angle { get; set; }
        public float velocity { get; set; }
    }

    public class ConfigurableJoint : Joint
    {
        public Vector3 secondaryAxis { get; set; } = Vector3.up;
        public ConfigurableJointMotion xMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion yMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion zMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularXMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularYMotion { get; set; } = ConfigurableJointMotion.Free;
        public ConfigurableJointMotion angularZMotion { get; set; } = ConfigurableJointMotion.Free;
        public Vector3 targetPosition { get; set; }
        public Vector3 targetVelocity { get; set; }
        public Quaternion targetRotation { get; set; } = Quaternion.identity;
        public Vector3 targetAngularVelocity { get; set; }
        public bool configuredInWorldSpace { get; set; }
        public bool swapBodies { get; set; }
        public SoftJointLimit lowAngularXLimit { get; set; }
        public SoftJointLimit highAngularXLimit { get; set; }
        public SoftJointLimit angularZLimit { get; set; }

        internal override bool LocksPosition => xMotion == ConfigurableJointMotion.Locked && yMotion == ConfigurableJointMotion.Locked && zMotion == ConfigurableJointMotion.Locked;

        internal override bool CanYaw => angularYMotion != ConfigurableJointMotion.Locked;
    }
}
