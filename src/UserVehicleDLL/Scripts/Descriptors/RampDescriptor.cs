using UnityEngine;

/// <summary>
/// The ramp descriptor.
/// </summary>
public class RampDescriptor : BaseVehicleDescriptor
{
    /// <summary>
    /// Marked NotNull for the null-field validation.
    /// </summary>
    [NotNull]
    public Transform ramp;
}
