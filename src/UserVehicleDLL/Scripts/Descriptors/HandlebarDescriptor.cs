using UnityEngine;
using VehicleDynamics;

/// <summary>
/// Store and get the information about the handlebar and Handbreak
/// </summary>
[DisallowMultipleComponent]
public class HandlebarDescriptor : BaseVehicleDescriptor
{
    /// <summary>
    /// Default maximum handlebar turn of 45; the units are set by the code that reads it.
    /// </summary>
    public float maxAngle = 45;

    public Transform handlebar;
    private IVehicleService vehicleService;
    private IVehicleInput vehicleInput;
}
