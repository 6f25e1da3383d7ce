using System;
using UnityEngine;

namespace VehicleDynamics
{
    public interface IVehicleRigidbody
    {
        event Action<CollisionData> OnVehicleCollision;

        float Mass { get; }

        float SpeedInMeterPerSecond();

        float SpeedInKilometersPerHour();

        void AddRelativeForce(Vector3 force);
    }
}
