using System;
using TellaDor.Services.EnvironmentService.Enums;
using UnityEngine;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// The glass of a vehicle: shows the weather on it (rain, ice...) and the state of its inner face.
    /// </summary>
    public interface IWindshield : IDisposable
    {
        /// <summary>
        /// Binds the glass effects to the vehicle's 3D model and starts following the environment.
        /// </summary>
        void Init(GameObject model);

        /// <summary>
        /// Sets the state of the inner face of the glass (clean, fogged...).
        /// </summary>
        void SetInteriorGlassState(GLASS_STATE glassState);
    }
}
