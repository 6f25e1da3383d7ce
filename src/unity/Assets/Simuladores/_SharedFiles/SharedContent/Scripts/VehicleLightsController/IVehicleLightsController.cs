using System;

/// <summary>
/// The lights of the trainee's vehicle (and its trailers): which are on, and when they are ready.
/// </summary>
public interface IVehicleLightsController
{
    bool IsReady { get; }

    event Action OnReady;

    bool GetLightStatus(VehicleLightsController.LightID lightID);
}
