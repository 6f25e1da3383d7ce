using UnityEngine;

/// <summary>
/// Base of the components that describe a piece of a 3D model (renderers, lights, pivots...) to the scripts that
/// dress it up. ValidateDescriptor tells whether the piece was filled in, with ValidateMsg saying what is missing.
/// </summary>
public abstract class BaseDescriptor : MonoBehaviour
{
    private string validateMsg = string.Empty;

    public string ValidateMsg
    {
        get => validateMsg;
        protected set => validateMsg = value;
    }

    /// <summary>
    /// Subclasses check their own references first and call the base when they are all set; the base has
    /// nothing left to check, so it clears the message and accepts the descriptor.
    /// </summary>
    public virtual bool ValidateDescriptor()
    {
        ValidateMsg = string.Empty;
        return true;
    }

    protected string Title()
    {
        return string.Format("GameObject: {0} Component: {1}\n", gameObject.name, GetType().Name);
    }
}
