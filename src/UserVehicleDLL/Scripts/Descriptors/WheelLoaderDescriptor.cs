/*
 * Wheel loader descriptor with steering, boom and bucket axes, cylinders, a bellcrank and optional
 * steering cylinders. Validation checks the boom and bucket cylinders and the bellcrank for null
 * fields, stops at the first failure with a titled message, and otherwise defers to the machinery
 * and base checks. OnValidate logs an error in the editor on failure.
 */
using UnityEngine;

/// <summary>
/// Wheel loader descriptor.
/// </summary>
[DisallowMultipleComponent]
public class WheelLoaderDescriptor : MachineryDescriptor
{
    [NotNull]
    public Transform steeringAxis;

    [NotNull]
    public Transform boomAxis;

    [NotNull]
    public Transform bucketAxis;

    public Cylinder boomCylinder;
    public Cylinder bucketCylinder;
    public Bellcrank bellcrank;

    public bool hasSteeringCylinders;

    public Cylinder rightSteeringCylinder;
    public Cylinder leftSteeringCylinder;

    public override bool ValidateDescriptor()
    {
        // The steering cylinders are not in this list.
        var objectsToCheck = new object[] { boomCylinder, bucketCylinder, bellcrank };
        ValidateMsg = string.Empty;
        var message = string.Empty;
        foreach (var objectToCheck in objectsToCheck)
        {
            var areThereNullFields = ValidationUtils.AreThereNullFields(objectToCheck, out message);

            // Check Null Fields
            if (areThereNullFields)
            {
                ValidateMsg += Title();
                ValidateMsg += message;
                // Returning keeps the message, since the base call clears ValidateMsg.
                return false;
            }
        }

        return base.ValidateDescriptor();
    }

    private void OnValidate()
    {
        if (!ValidateDescriptor())
        {
            Debug.LogError(
                "Wheel Loader Descriptor error in: " + gameObject.name + " .Please check.",
                gameObject);
        }
    }
}
