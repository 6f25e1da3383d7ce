using System;
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The vehicle's rigidbody: its speed, mass, forces applied to it and the collisions it takes.
    /// </summary>
    public class VehicleRigidbody : IVehicleRigidbody, IVehiclePhysicsReliant
    {
        /// <summary>Impact speed (km/h) from which a collision counts as hard.</summary>
        public const float HardCollisionSpeedInKmPerHour = 40f;

        private VehicleBase vehicle;
        private Rigidbody rigidbody;
        private VehicleCollisionListener listener;

        public event Action<CollisionData> OnVehicleCollision;

        public float Mass => Body.mass;

        public void SetVehiclePhysics(VehicleBase vehicleBase)
        {
            if (listener != null) listener.OnCollision -= HandleCollision;

            vehicle = vehicleBase;
            rigidbody = vehicle.GetComponent<Rigidbody>();

            listener = vehicle.GetComponent<VehicleCollisionListener>();
            if (listener == null) listener = vehicle.gameObject.AddComponent<VehicleCollisionListener>();
            listener.OnCollision += HandleCollision;
        }

        /// <summary>Forward speed in m/s, negative when reversing.</summary>
        public float SpeedInMeterPerSecond()
        {
            return vehicle.speed;
        }

        public float SpeedInKilometersPerHour()
        {
            return SpeedInMeterPerSecond() * 3.6f;
        }

        public void AddRelativeForce(Vector3 force)
        {
            Body.AddRelativeForce(force);
        }

        private Rigidbody Body => rigidbody != null ? rigidbody : (rigidbody = vehicle.GetComponent<Rigidbody>());

        private void HandleCollision(Collision collision)
        {
            if (OnVehicleCollision == null) return;

            float speedInKmPerHour = collision.relativeVelocity.magnitude * 3.6f;
            var type = speedInKmPerHour >= HardCollisionSpeedInKmPerHour
                ? CollisionData.CollisionType.Hard
                : CollisionData.CollisionType.Soft;
            Vector3 point = collision.contactCount > 0 ? collision.GetContact(0).point : vehicle.transform.position;

            OnVehicleCollision(new CollisionData(type, point, collision.collider, speedInKmPerHour));
        }
    }
}
