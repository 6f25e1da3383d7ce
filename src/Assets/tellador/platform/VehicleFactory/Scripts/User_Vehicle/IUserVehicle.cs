using UnityEngine;
using VehicleDynamics.Breakdown;

namespace VehicleDynamics
{
    /// <summary>
    /// A vehicle the trainee drives (or a trailer of it): its physics (Dynamics), its 3D model and its parts.
    /// </summary>
    public interface IUserVehicle
    {
        int Id { get; }

        /// <summary>Transform of the physics vehicle.</summary>
        Transform Transform { get; }

        IVehicle Dynamics { get; }

        GameObject Model3D { get; }

        IBreakdownController BreakdownController { get; }

        /// <summary>What the vehicle's sensors perceive around it.</summary>
        Perception.IVehiclePerceptionController PerceptionController { get; }

        bool IsReady { get; }

        /// <summary>First component of type T under the vehicle (cached once found).</summary>
        T GetComponentInVehicle<T>();

        T[] GetComponentsInVehicle<T>();

        /// <summary>Parents t to the physics vehicle, keeping its local pose.</summary>
        void AddChild(Transform t);
    }
}
