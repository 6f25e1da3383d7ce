/*
 * Each frame, polls SteamVR for the leftmost and rightmost controllers and sets triggerPressed
 * when either one holds the Axis1 button.
 */
using UnityEngine;

using TellaDor.Log;
public class ControllerChecker : MonoBehaviour
{
    public bool triggerPressed;
    private bool triggerLeftPressed;
    private bool triggerRightPressed;

    void Update () 
    {
        CheckTrigger(SteamVR_Controller.DeviceRelation.Leftmost, out triggerLeftPressed);

        CheckTrigger(SteamVR_Controller.DeviceRelation.Rightmost, out triggerRightPressed);
             
        triggerPressed = triggerLeftPressed || triggerRightPressed;
    }

    private void CheckTrigger(SteamVR_Controller.DeviceRelation deviceRelation, out bool triggerToSet)
    {
        var device = SteamVR_Controller.Input((int)SteamVR_Controller.GetDeviceIndex(deviceRelation));
        // A device index with no device yields false instead of throwing.
        triggerToSet = device != null && device.GetPress(Valve.VR.EVRButtonId.k_EButton_Axis1);
    }
}
