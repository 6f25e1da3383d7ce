using UnityEngine;

namespace VehicleDynamics
{
    public interface IVehicleSizeQuery
    {
        Vector3 Size { get; }

        Vector3 LocalFrontPosition { get; }

        Bounds Bounds { get; }
    }
}
