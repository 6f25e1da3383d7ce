using UnityEngine;

/// <summary>
/// The descriptor for Body lean
/// </summary>
public class BodyLeanDescriptor : BaseVehicleDescriptor
{
    [NotNull]
    public Transform body;

    /// <summary>
    /// Default maximum lean of 17; the units are set by the code that reads it.
    /// </summary>
    public float bodyMaxLean = 17;
}
