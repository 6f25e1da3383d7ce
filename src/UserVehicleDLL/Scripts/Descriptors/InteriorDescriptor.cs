using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Container to store interior important information
/// </summary>
[DisallowMultipleComponent]
public class InteriorDescriptor : BaseVehicleDescriptor
{
    /// <summary>
    /// List of rearviews
    /// </summary>
    public List<Transform> rearviews = new List<Transform>();

    /// <summary>
    /// A null or empty rearview list fails before the base null-field check, with its own message.
    /// </summary>
    public override bool ValidateDescriptor()
    {
        if (ObjectUtil.IsNull(rearviews) || 0 == rearviews.Count)
        {
            ValidateMsg = "Rearviews list in Interior descriptor is empty. Please fill";
            return false;
        }
        return base.ValidateDescriptor();
    }
}
