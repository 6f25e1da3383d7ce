/*
 * Backhoe loader descriptor with excavator and loader axes, stabilizers, cylinders and bellcranks.
 * Its validation runs the null-field check on each listed cylinder and bellcrank, stops at the
 * first one that fails, and otherwise goes on to the machinery and base checks. OnValidate,
 * Unity's editor callback, logs an error that points at the GameObject whenever validation fails.
 */
using UnityEngine;

/// <summary>
/// The backhoe Loader descriptor.
/// </summary>
public class BackhoeLoaderDescriptor : MachineryDescriptor
{
    [NotNull]
    public Transform ExcavatorSideshiftAxis;

    [NotNull]
    public Transform ExcavatorSwingAxis;

    [NotNull]
    public Transform ExcavatorBoomAxis;

    [NotNull]
    public Transform ExcavatorStickAxis;

    [NotNull]
    public Transform ExcavatorBucketAxis;

    [NotNull]
    public Transform LoaderBoomAxis;

    [NotNull]
    public Transform LoaderBucketAxis;

    [NotNull]
    public Transform LeftStabilizerAxis;

    [NotNull]
    public Transform RightStabilizerAxis;

    public Cylinder ExcavatorSwingCylinder;
    public Cylinder ExcavatorBucketCylinder;
    public Cylinder ExcavatorStickCylinder;
    public Bellcrank ExcavatorBellcrank;

    public Cylinder LoaderBoomCylinder;
    public Cylinder LoaderBucketCylinder;
    public Bellcrank LoaderBoomBellcrank;
    public Bellcrank LoaderShovelBellcrank;

    public Transform RotatingSeat;

    public override bool ValidateDescriptor()
    {
        // Each entry is checked on its own serialized fields, not only for being null itself.
        var objectsToCheck = new object[]
        {
            ExcavatorSwingCylinder,
            ExcavatorBucketCylinder,
            ExcavatorBellcrank,
            LoaderBoomCylinder,
            LoaderBucketCylinder,
            LoaderBoomBellcrank,
            LoaderShovelBellcrank
        };
        ValidateMsg = string.Empty;
        var message = string.Empty;
        foreach (var objectToCheck in objectsToCheck)
        {
            var areThereNullFields = ValidationUtils.AreThereNullFields(objectToCheck, out message);

            // Check Null Fields
            if (areThereNullFields)
            {
                // The early return matters: the base call clears ValidateMsg, so going on would
                // erase this message.
                ValidateMsg += Title();
                ValidateMsg += message;
                return false;
            }
        }

        return base.ValidateDescriptor();
    }

    /// <summary>
    /// Unity calls this in the editor when the component loads or its inspector values change.
    /// </summary>
    private void OnValidate()
    {
        if (!ValidateDescriptor())
        {
            Debug.LogError(
                "BackhoeLoaderDescriptor error in: " + gameObject.name + " .Please check.",
                gameObject);
        }
    }
}
