/*
 * Excavator descriptor with swing, boom, stick and bucket axes plus their cylinders and bellcrank.
 * Validation checks each listed cylinder and the bellcrank for null fields, stops at the first
 * failure with a titled message, and otherwise defers to the machinery and base checks. OnValidate
 * logs an error in the editor when this fails.
 */
using UnityEngine;

/// <summary>
/// Excavator descriptor.
/// </summary>
[DisallowMultipleComponent]
public class ExcavatorDescriptor : MachineryDescriptor
{
    [NotNull]
    public Transform swingAxis;

    [NotNull]
    public Transform boomAxis;

    [NotNull]
    public Transform stickAxis;

    [NotNull]
    public Transform bucketAxis;

    public Cylinder boomCylinder;
    public Cylinder stickCylinder;
    public Cylinder bucketCylinder;
    public Bellcrank bellcrank;

    public override bool ValidateDescriptor()
    {
        // Order sets which failure is reported: the first object with a null field wins.
        var objectsToCheck = new object[] { boomCylinder, stickCylinder, bucketCylinder, bellcrank };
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
                // Returning here keeps the message; the base call would clear ValidateMsg.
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
