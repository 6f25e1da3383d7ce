/*
 * Base for vehicle descriptors: Validate packs ValidateDescriptor's result and ValidateMsg into a
 * ValidationInfo for this GameObject. The default check runs ValidationUtils.AreThereNullFields on
 * this component and, when it fails, writes a title naming the GameObject and component type,
 * followed by the helper's message.
 */
using UnityEngine;

public abstract class BaseVehicleDescriptor : MonoBehaviour, IValidation
{
    private string validateMsg = string.Empty;

    protected BaseVehicleDescriptor()
    {
    }

    public string ValidateMsg
    {
        get => validateMsg;
        protected set => validateMsg = value;
    }

    public virtual bool ValidateDescriptor()
    {
        // Cleared first so a message from an earlier run does not stay after a pass.
        ValidateMsg = string.Empty;
        var message = string.Empty;
        var areThereNullFields = ValidationUtils.AreThereNullFields(this, out message);

        // Check Null Fields
        if (areThereNullFields)
        {
            ValidateMsg += Title();
            ValidateMsg += message;
        }

        return !areThereNullFields;
    }

    protected string Title()
    {
        return string.Format("GameObject: {0} Component: {1}\n", gameObject.name, GetType().Name);
    }

    public ValidationInfo Validate()
    {
        // Arguments are evaluated left to right, so ValidateDescriptor has run before ValidateMsg
        // is read.
        return new ValidationInfo(ValidateDescriptor(), ValidateMsg, this.gameObject);
    }
}
