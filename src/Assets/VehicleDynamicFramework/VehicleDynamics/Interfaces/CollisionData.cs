using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// What the vehicle's rigidbody reports about a collision: how hard it was, where, against what and how fast.
    /// </summary>
    public class CollisionData
    {
        public enum CollisionType
        {
            Soft,
            Hard
        }

        public CollisionType Type { get; private set; }

        public Vector3 ContactPoint { get; private set; }

        public Collider LastContactedCollider { get; private set; }

        public float SpeedInKmPerHour { get; private set; }

        public CollisionData(CollisionType type, Vector3 contactPoint, Collider lastContactedCollider, float speedInKmPerHour)
        {
            Type = type;
            ContactPoint = contactPoint;
            LastContactedCollider = lastContactedCollider;
            SpeedInKmPerHour = speedInKmPerHour;
        }
    }
}
