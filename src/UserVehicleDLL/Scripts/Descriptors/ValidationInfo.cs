using UnityEngine;

/// <summary>
/// Result of an IValidation check: whether the component is valid, the message saying what is
/// wrong (empty when valid) and the GameObject holding the component, to point at it.
/// </summary>
public class ValidationInfo
{
    public ValidationInfo(bool isValid, string message, GameObject gameObject)
    {
        IsValid = isValid;
        Message = message ?? string.Empty;
        GameObject = gameObject;
    }

    public bool IsValid { get; }

    public string Message { get; }

    public GameObject GameObject { get; }

    public override string ToString()
    {
        return IsValid ? "Valid" : "Not valid: " + Message;
    }
}
