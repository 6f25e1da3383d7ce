/*
 * Holds the green, yellow and red light objects of the load weight system. Validation fails when
 * any of them is missing, and OnValidate logs an error in the editor.
 */
using UnityEngine;

/// <summary>
/// The load weight system descriptor.
/// </summary>
public class LoadweightSystemDescriptor : BaseVehicleDescriptor
{
    public GameObject GreenLight;
    public GameObject YellowLight;
    public GameObject RedLight;

    public override bool ValidateDescriptor()
    {
        ValidateMsg = string.Empty;
        var message = string.Empty;
        // message stays empty here, so a failure leaves only the title naming the GameObject and
        // component.
        if (ObjectUtil.IsNull(GreenLight) || ObjectUtil.IsNull(YellowLight) || ObjectUtil.IsNull(RedLight))
        {
            ValidateMsg += Title();
            ValidateMsg += message;
            return false;
        }

        // All three lights are set, so the generic null-field check runs.
        return base.ValidateDescriptor();
    }

    private void OnValidate()
    {
        if (!ValidateDescriptor())
        {
            Debug.LogError(
                "LoadWeighSystemDescriptor field null or empty in: " + gameObject.name + " .Please check.",
                gameObject);
        }
    }
}
