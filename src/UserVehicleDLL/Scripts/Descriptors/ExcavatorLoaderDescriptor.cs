/*
 * Excavator loader descriptor with swing, boom, arm and front and rear bucket axes plus four
 * cylinders. Validation checks each listed cylinder for null fields, reports the first failure
 * with a titled message, and otherwise defers to the machinery and base checks. OnValidate logs an
 * error in the editor on failure.
 */
using UnityEngine;

/// <summary>
/// Excavator descriptor.
/// </summary>
[DisallowMultipleComponent]
public class ExcavatorLoaderDescriptor : MachineryDescriptor
{
    [NotNull]
    public Transform swingAxis;

    [NotNull]
    public Transform boomAxis;

    [NotNull]
    public Transform armAxis;

    [NotNull]
    public Transform frontBucketAxis;

    [NotNull]
    public Transform rearBucketAxis;

    public Cylinder boomToArmUpCylinder;
    public Cylinder boomToArmDownCylinder;

    public Cylinder boomToSwingCylinder;

    public Cylinder bucketToBoomCylinder;

    public override bool ValidateDescriptor()
    {
        // Order sets which cylinder is reported when several have null fields.
        var objectsToCheck = new object[] { boomToArmUpCylinder, boomToArmDownCylinder, boomToSwingCylinder, bucketToBoomCylinder };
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
                // Returning here keeps the message, since the base call resets ValidateMsg.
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
                "ExcavatorDescriptor error in: " + gameObject.name + " .Please check.",
                gameObject);
        }
    }
}
