/*
 * Overheat smoke descriptor: the constructor zeroes smokePosition, and validation requires a smoke
 * prefab before the base null-field check.
 */
using UnityEngine;

/// <summary>
/// Overheat smoke descriptor
/// </summary>
[DisallowMultipleComponent]
public partial class OverHeatSmokeDescriptor : BaseVehicleDescriptor
{
    public GameObject smokePrefab;

    public OverHeatSmokeDescriptor()
    {
        smokePosition = Vector3.zero;
    }

    public override bool ValidateDescriptor()
    {
        if (ObjectUtil.IsNull(smokePrefab))
        {
            ValidateMsg = "There is no smoke prefab attached to OverHeat Smoke Descriptor. Please fill";
            return false;
        }

        return base.ValidateDescriptor();
    }
}
