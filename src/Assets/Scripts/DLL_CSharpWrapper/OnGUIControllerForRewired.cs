/*
 * Lets UI code drive a Rewired custom controller by action. SetAction stores axis or button values
 * keyed by InputAction, and each poll writes them to the controller elements whose names match the
 * action names. The most recently initialized instance is published through the static Instance.
 */
using System.Collections.Generic;
using Rewired;
using Rewired.Utils;
using UnityEngine;

public class OnGUIControllerForRewired : CustomControllerForRewired
{
    private readonly Dictionary<InputAction, float> currentAxisStatus = new Dictionary<InputAction, float>();
    private readonly Dictionary<InputAction, bool> currentButtonsStatus = new Dictionary<InputAction, bool>();

    private static OnGUIControllerForRewired instance;
    public static OnGUIControllerForRewired Instance => instance;

    public override void Initialize()
    {
        base.Initialize();
        instance = this;
    }

    public void SetAction(InputAction action, float value)
    {
        currentAxisStatus[action] = value;
    }

    public void SetAction(InputAction action, bool value)
    {
        currentButtonsStatus[action] = value;
    }

    public override void GetInputsFromHardware()
    {
        foreach (var kv in currentAxisStatus)
        {
            rewiredController.SetAxisValue(kv.Key.name, kv.Value);
        }
        foreach (var kv in currentButtonsStatus)
        {
            rewiredController.SetButtonValue(kv.Key.name, kv.Value);
        }
        // Only buttons are reset after a poll, so a button must be set again every frame to stay
        // held, while an axis keeps its last value until it is changed.
        currentButtonsStatus.SetValueToAll(false);
    }

    public override string GetControllerName()
    {
        return "OnGUI";
    }
}
