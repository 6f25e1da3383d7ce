/*
 * Translates one poll of Babel hardware signals into the named buttons and axes of the lift
 * simulator's Rewired controller. GetInputsFromHardware copies most signals straight across and
 * derives a few, such as an inverted turtle mode and a two-button escape chord. It then hands the
 * fork axes, wheel and gear selector to helper methods. Each fork axis merges a standard-fork
 * source and a retractable-fork source by keeping whichever reads further from centre after
 * rescaling. Several Rewired names are fed from differently named signals, for example
 * FullBeamLights from LiftLights, Key2 from Ignition and Clutch from LowGas.
 */
using UnityEngine;
using Object = System.Object;

public class LiftSimBabelControllerForRewired : AbstractBabelControllerForRewiredBase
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
        rewiredController.SetButtonValue("PositionLights", BabelInput.GetButtonValue(BabelSignal.PositionLights));
        rewiredController.SetButtonValue("BeamLights", BabelInput.GetButtonValue(BabelSignal.BeamLights));
        rewiredController.SetButtonValue("FullBeamLights", BabelInput.GetButtonValue(BabelSignal.LiftLights));
        rewiredController.SetButtonValue("Belt", BabelInput.GetButtonValue(BabelSignal.Belt));

        // TurtleMode is the inverse of the hardware signal: it is pressed while the TurtleMode
        // switch reads false.
        var ButtonValue = !BabelInput.GetButtonValue(BabelSignal.TurtleMode);
        var throttleValue = BabelInput.GetAxisValue(BabelSignal.Throttle);
rewiredController.SetButtonValue("TurtleMode" , ButtonValue ); 
rewiredController.SetAxisValue("Throttle" , throttleValue ); 
        rewiredController.SetAxisValue("Brake", BabelInput.GetAxisValue(BabelSignal.Brake));

        // Escape has no signal of its own and fires only while DPadUp and DPadDown are held
        // together.
        rewiredController.SetButtonValue("Escape",
            BabelInput.GetButtonValue(BabelSignal.DPadUp) && BabelInput.GetButtonValue(BabelSignal.DPadDown));
        rewiredController.SetButtonValue("Key1", BabelInput.GetButtonValue(BabelSignal.Key1));
        rewiredController.SetButtonValue("Key2", BabelInput.GetButtonValue(BabelSignal.Ignition));
        rewiredController.SetAxisValue("Clutch", BabelInput.GetAxisValue(BabelSignal.LowGas));
        rewiredController.SetButtonValue("WaBrake", BabelInput.GetButtonValue(BabelSignal.WaBrake));
        rewiredController.SetButtonValue("RotaryLights", BabelInput.GetButtonValue(BabelSignal.RotaryLights));
        rewiredController.SetButtonValue("AccesorieControl1", BabelInput.GetButtonValue(BabelSignal.AccesorieControl1));

        SetForkInputs();
        ScaleWheelValue();
        SetSecuencialGears();
    }


    /// <summary>
    /// For each of the four fork axes, the standard and retractable signals are read and merged by
    /// GetMax, so either set of levers moves the same Rewired axis.
    /// </summary>
    private void SetForkInputs()
    {
        float aliftValue = 0;
        float dliftValue = 0;
        aliftValue = BabelInput.GetAxisValue(BabelSignal.ForkLift);
        dliftValue = BabelInput.GetAxisValue(BabelSignal.RetractableForkLift);
        rewiredController.SetAxisValue("Lift", GetMax(aliftValue, dliftValue));

        aliftValue = BabelInput.GetAxisValue(BabelSignal.ForkTilt);
        dliftValue = BabelInput.GetAxisValue(BabelSignal.RetractableForkTilt);
        rewiredController.SetAxisValue("Tilt", GetMax(aliftValue, dliftValue));

        aliftValue = BabelInput.GetAxisValue(BabelSignal.ForkSideShift);
        dliftValue = BabelInput.GetAxisValue(BabelSignal.RetractableForkSideShift);
        rewiredController.SetAxisValue("SideShift", GetMax(aliftValue, dliftValue));

        // ForwardShift takes its standard source from the AccesorieControl1 axis, the same signal
        // that also feeds the AccesorieControl1 button.
        aliftValue = BabelInput.GetAxisValue(BabelSignal.AccesorieControl1);
        dliftValue = BabelInput.GetAxisValue(BabelSignal.RetractableForkForwardShift);
        rewiredController.SetAxisValue("ForwardShift", GetMax(aliftValue, dliftValue));
    }

    /// <summary>
    /// Both inputs are rescaled with ScaleVal before they are compared, and the one with the larger
    /// magnitude is returned with its sign. Example: scaled values 0.2 and -0.7 give -0.7. When the
    /// magnitudes are equal, the second argument wins.
    /// </summary>
    private float GetMax(float alift, float dlift)
    {
        var aliftValueScaled = ScaleVal(alift);
        var dliftValueScaled = ScaleVal(dlift);
        
        return Mathf.Abs(aliftValueScaled) > Mathf.Abs(dliftValueScaled) ? aliftValueScaled : dliftValueScaled;
    }

    /// <summary>
    /// GearN is pressed only when neither D nor R is set. If both read true, both mode buttons are
    /// pressed and GearN is released.
    /// </summary>
    protected override void SetSecuencialGears()
    {
        var isD = BabelInput.GetButtonValue(BabelSignal.Gear_D);
        var isR = BabelInput.GetButtonValue(BabelSignal.Gear_R);
        
        rewiredController.SetButtonValue("AutomaticModeUp", isD);
        rewiredController.SetButtonValue("AutomaticModeDown", isR);
        rewiredController.SetButtonValue("GearN", !isD && !isR);
    }

    public override string GetControllerName()
    {
        Debug.Log("Getting BabelLift controller name");
        return "BabelLift";
    }

    private float ScaleVal(float val)
    {
        return val.Scale(0, 1, -1, 1);
    }
}
