/*
 * Sand cargo descriptor with a sand Animator and a container type. Validation needs the Animator
 * before the base null-field check runs, and OnValidate logs an error in the editor when it fails.
 */
using UnityEngine;

/// <summary>
/// The sand cargo descriptor
/// </summary>
public class SandCargoDescriptor : BaseVehicleDescriptor
{
    public enum VisualContainerType
    {
        DumperBucket,
        ExcavatorBucket,
        FrontLoaderBucket
    }

    public Animator SandAnimator;
    public VisualContainerType ContainerType;

    public override bool ValidateDescriptor()
    {
        ValidateMsg = string.Empty;
        var message = string.Empty;

        // message is never filled, so a failure leaves only the title naming the GameObject and
        // component.
        if (ObjectUtil.IsNull(SandAnimator))
        {
            ValidateMsg += Title();
            ValidateMsg += message;
            return false;
        }

        return base.ValidateDescriptor();
    }

    private void OnValidate()
    {
        if (!ValidateDescriptor())
        {
            Debug.LogError(
                "UserVehicle Sand Cargo Descriptor error in: " + gameObject.name + " .Please check.",
                gameObject);
        }
    }
}
