using UnityEngine;

/// <summary>
/// Container to get good references for the bellows
/// </summary>
public class BellowsDescriptor : BaseVehicleDescriptor
{
    /// <summary>
    /// Transform of the platform under the bellows
    /// </summary>
    public Transform platform;

    /// <summary>
    /// Transform of the bellows
    /// </summary>
    public Transform bellows;
}
