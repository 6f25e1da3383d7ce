/*
 * Camera pivot descriptor whose validation always succeeds, skipping joint and transform checks.
 */
using UnityEngine;

public class NoJointPivotDescriptor : CameraPivotDescritor
    {
    public override bool ValidateDescriptor()
    {
        return true;
    }
}
