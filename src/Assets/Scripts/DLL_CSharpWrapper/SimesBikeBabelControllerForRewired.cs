/*
 * Extends the base Babel mapping for the motorcycle. After the inherited mapping runs, it adds
 * ignition, kill switch, kickstand, two brakes and four gear buttons, then remaps the gear axis,
 * steering and lean. Steering and lean come from the Steer and Swing signals and are rescaled with
 * the same arguments before being written as Wheel and Lean.
 */
using UnityEngine;
using Object = System.Object;

public class SimesBikeBabelControllerForRewired : AbstractBabelControllerForRewiredBase
{
    public override void GetInputsFromHardware()
    {
        base.GetInputsFromHardware();
        rewiredController.SetButtonValue("Key1", BabelInput.GetButtonValue(BabelSignal.Key1));
        // Key2 is fed from the Ignition signal.
        rewiredController.SetButtonValue("Key2", BabelInput.GetButtonValue(BabelSignal.Ignition));
        rewiredController.SetButtonValue("KillSwitch", BabelInput.GetButtonValue(BabelSignal.KillSwitch));
        rewiredController.SetButtonValue("KickStand", BabelInput.GetButtonValue(BabelSignal.Kickstand));
        rewiredController.SetAxisValue("FrontBrake", BabelInput.GetAxisValue(BabelSignal.FrontBrake));
        rewiredController.SetAxisValue("RearBrake", BabelInput.GetAxisValue(BabelSignal.RearBrake));
        SetButton("FullGearUp", BabelSignal.FullGearUp);
        SetButton("MidGearUp", BabelSignal.MiddleGearUp);
        SetButton("MidGearDown", BabelSignal.MiddleGearDown);
        SetButton("FullGearDown", BabelSignal.FullGearDown);
        RemapGearAxisToButtons();
        ScaleWheelValue();
        ScaleLeanValue();
    }

    /// <summary>
    /// Replaces the base wheel handling so that the Wheel axis reads the Steer signal, rescaled
    /// with the same arguments used for Lean.
    /// </summary>
    protected override void ScaleWheelValue()
    {
        var value = BabelInput.GetAxisValue(BabelSignal.Steer);
        value = value.Scale(0,1, -1,1);
        rewiredController.SetAxisValue("Wheel", value);
    }
    
    private void ScaleLeanValue()
    {
        var value = BabelInput.GetAxisValue(BabelSignal.Swing);
        value = value.Scale(0,1, -1,1);
        rewiredController.SetAxisValue("Lean", value);
    }

    public override string GetControllerName()
    {
        return "BabelMotorcycle";
    }
}
