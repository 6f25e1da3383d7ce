using UnityEngine;

namespace VehicleDynamics
{
    public interface IVehicleTransform : IVehiclePhysicsReliant
    {
        Transform Transform { get; }

        Vector3 Position { get; }

        Vector3 Forward { get; }
    }
}
