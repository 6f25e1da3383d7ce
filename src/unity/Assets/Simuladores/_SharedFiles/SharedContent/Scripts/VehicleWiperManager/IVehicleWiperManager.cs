using System;
using UnityEngine;

/// <summary>
/// The wipers of the trainee's vehicle: their current speed position and the events of their sweep animation.
/// </summary>
public interface IVehicleWiperManager
{
    /// <summary>Raised when the wipers start sweeping, with the animator that plays the sweep.</summary>
    event Action<Animator> OnPlayWiper;

    /// <summary>Raised when the wipers stop.</summary>
    event Action OnStopWiper;

    /// <summary>Wiper switch position: 0 = off, higher values = faster sweeps.</summary>
    int GetWiperStatus();
}
