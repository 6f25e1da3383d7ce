using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics.Breakdown;

namespace TellaDor.Vehicles {
    /// <summary>
    /// The trainee's vehicle as seen from another station (the instructor's): its networked transform,
    /// its 3D model and its active breakdowns.
    /// </summary>
    public interface IRemoteVehicleHelper {
        Transform Transform { get; }

        Vector3 Position { get; }

        Quaternion Rotation { get; }

        GameObject GraphicVehicle { get; }

        T GetComponentInGraphicVehicle<T>();

        List<Id> VehicleBreakdownsList { get; }
    }
}
