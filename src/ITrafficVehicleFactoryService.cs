using System;
using TellaDor.Services;
using UnityEngine;

namespace VehicleFactory
{
    /// <summary>
    /// Scene service that builds traffic vehicles (root, physics and graphics pieces) by type.
    /// </summary>
    public interface ITrafficVehicleFactoryService : ISceneService
    {
        /// <summary>
        /// Builds a vehicle of the given type and hands its root GameObject to onVehicleCreated once its pieces
        /// are loaded.
        /// </summary>
        void Create(TrafficVehicleInfo.Id vehicleId, Action<GameObject> onVehicleCreated);
    }
}
