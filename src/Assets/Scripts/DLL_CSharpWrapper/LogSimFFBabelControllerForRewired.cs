/*
 * Maps one poll of Babel hardware signals onto the log simulator's Rewired controller. Most
 * buttons and pedals are copied straight across. The rest are derived: a dead-man button from the
 * LowGas pedal, an escape chord from the D-pad, fork axes rescaled one by one, a wheel axis
 * rescaled with a reversed target range, and three drive/reverse/neutral buttons from the gear
 * signals. Unlike the lift variant, each fork axis reads a single signal.
 */
using UnityEngine;
using Object = System.Object;

public class LogSimFFBabelControllerForRewired : AbstractBabelControllerForRewiredBase
{
    public override void GetInputsFromHardware()
    {
        rewiredController.SetButtonValue("LeftBlinker", BabelInput.GetButtonValue(BabelSignal.LeftBlinker));
        rewiredController.SetButtonValue("RightBlinker", BabelInput.GetButtonValue(BabelSignal.RightBlinker));
        rewiredController.SetButtonValue("DPadDown", BabelInput.GetButtonValue(BabelSignal.DPadDown));
        rewiredController.SetButtonValue("DPadUp", BabelInput.GetButtonValue(BabelSignal.DPadUp));
        rewiredController.SetButtonValue("DPadRight", BabelInput.GetButtonValue(BabelSignal.DPadRight));
        rewiredController.SetButtonValue("DPadLeft", BabelInput.GetButtonValue(BabelSignal.DPadLeft));
        rewiredController.SetButtonValue("DPadCenter", BabelInput.GetButtonValue(BabelSignal.DPadCenter));
        rewiredController.SetButtonValue("Claxon", BabelInput.GetButtonValue(BabelSignal.Claxon));
        // A single WorkLights signal drives both the front and back work-light buttons.
        rewiredController.SetButtonValue("FrontWorkLights", BabelInput.GetButtonValue(BabelSignal.WorkLights));
        rewiredController.SetButtonValue("BackWorkLights", BabelInput.GetButtonValue(BabelSignal.WorkLights));
        rewiredController.SetButtonValue("Belt", BabelInput.GetButtonValue(BabelSignal.Belt));
        rewiredController.SetButtonValue("TurtleMode", BabelInput.GetButtonValue(BabelSignal.TurtleMode));
        rewiredController.SetAxisValue("Throttle", BabelInput.GetAxisValue(BabelSignal.Throttle));
        rewiredController.SetAxisValue("Brake", BabelInput.GetAxisValue(BabelSignal.Brake));
        // Escape fires only while DPadUp and DPadDown are held together.
        rewiredController.SetButtonValue("Escape",
            BabelInput.GetButtonValue(BabelSignal.DPadUp) && BabelInput.GetButtonValue(BabelSignal.DPadDown));
        rewiredController.SetButtonValue("Key1", BabelInput.GetButtonValue(BabelSignal.Key1));
        rewiredController.SetButtonValue("Key2", BabelInput.GetButtonValue(BabelSignal.Key2));
        rewiredController.SetAxisValue("InchingPedal", BabelInput.GetAxisValue(BabelSignal.LowGas));
        rewiredController.SetButtonValue("Handbrake", BabelInput.GetButtonValue(BabelSignal.WaBrake));
        // DeadMan is pressed while LowGas reads at most 0.5 and released above that: 0.3 gives
        // pressed, 0.8 gives released. LowGas also feeds InchingPedal above.
        rewiredController.SetButtonValue("DeadMan", !(BabelInput.GetAxisValue(BabelSignal.LowGas) > 0.5f));
        rewiredController.SetButtonValue("RotaryLights", BabelInput.GetButtonValue(BabelSignal.RotaryLights));

        SetForkInputs();
        ScaleWheelValue();
        SetSecuencialGears();
    }

    private void SetForkInputs()
    {
        rewiredController.SetAxisValue("Lift", ScaleVal(BabelInput.GetAxisValue(BabelSignal.ForkLift)));
        rewiredController.SetAxisValue("Tilt", ScaleVal(BabelInput.GetAxisValue(BabelSignal.ForkTilt)));
        // SideShift is negated after scaling, so its direction is reversed relative to the other
        // fork axes.
        rewiredController.SetAxisValue("SideShift", -ScaleVal(BabelInput.GetAxisValue(BabelSignal.ForkSideShift)));
        
        rewiredController.SetAxisValue("ForwardShift", ScaleVal(BabelInput.GetAxisValue(BabelSignal.AccesorieControl1)));
    }
    
    private float GetMax(float alift, float dlift)
    {
        var aliftValueScaled = ScaleVal(alift);
        var dliftValueScaled = ScaleVal(dlift);
        
        return Mathf.Abs(aliftValueScaled) > Mathf.Abs(dliftValueScaled) ? aliftValueScaled : dliftValueScaled;
    }

    /// <summary>
    /// Neutral is pressed only when neither gear signal is set. If both are set, Drive and Reverse
    /// are both pressed.
    /// </summary>
    protected override void SetSecuencialGears()
    {
        var isD = BabelInput.GetButtonValue(BabelSignal.Gear_D);
        var isR = BabelInput.GetButtonValue(BabelSignal.Gear_R);
        
        rewiredController.SetButtonValue("Drive", isD);
        rewiredController.SetButtonValue("Reverse", isR);
        rewiredController.SetButtonValue("Neutral", !isD && !isR);
    }
    
    /// <summary>
    /// Replaces the base wheel handling. The target range is given as 1 to -1, the reverse of the
    /// -1 to 1 used by ScaleVal, so the wheel's direction is flipped relative to the fork axes.
    /// </summary>
    protected override void ScaleWheelValue()
    {
        var value = BabelInput.GetAxisValue(BabelSignal.Wheel);
        value = value.Scale(0,1, 1,-1);
        rewiredController.SetAxisValue("Wheel", value);
    }

    public override string GetControllerName()
    {
        Debug.Log("Getting BabelLogSimFF controller name");
        return "BabelLogSimFF";
    }

    private float ScaleVal(float val)
    {
        return val.Scale(0, 1, -1, 1);
    }
}
