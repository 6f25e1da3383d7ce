/*
 * Bridges the Babel hardware module to the Rewired custom controller tagged "Babel". Initialize
 * runs the base lookup and event subscription, then starts the module. On each Rewired
 * input-source update, GetInputsFromHardware copies Babel signals into Rewired elements by name; a
 * button counts as pressed above 0.5, and axes are copied raw. GetInputsFromHardware here never
 * calls the protected gear, wheel and axis helpers, so their outputs reach Rewired only from an
 * override that calls them.
 */
using Rewired;
using UnityEngine;

public class AbstractBabelControllerForRewiredBase : CustomControllerForRewired
{
    public override void Initialize()
    {
        base.Initialize();
        // InitBabel returns early if the module already reports active; its result is discarded
        // here, and the status stays in BabelInput.initStatusCode.
        BabelInput.InitBabel();
    }

    public override void Dispose()
    {
        base.Dispose();

        // The base unsubscribes first, so the update handler is already detached when the module
        // closes.
        BabelInput.CloseBabel();
    }

    public override void GetInputsFromHardware()
    {
        rewiredController.SetButtonValue("LeftBlinker", BabelInput.GetButtonValue(BabelSignal.LeftBlinker));
        rewiredController.SetButtonValue("RightBlinker", BabelInput.GetButtonValue(BabelSignal.RightBlinker));

        rewiredController.SetButtonValue("DPadDown",    BabelInput.GetButtonValue(BabelSignal.DPadDown));
        rewiredController.SetButtonValue("DPadUp",      BabelInput.GetButtonValue(BabelSignal.DPadUp));
        rewiredController.SetButtonValue("DPadRight",   BabelInput.GetButtonValue(BabelSignal.DPadRight));
        rewiredController.SetButtonValue("DPadLeft",    BabelInput.GetButtonValue(BabelSignal.DPadLeft));
        rewiredController.SetButtonValue("DPadCenter",  BabelInput.GetButtonValue(BabelSignal.DPadCenter));

        rewiredController.SetButtonValue("Claxon",          BabelInput.GetButtonValue(BabelSignal.Claxon));
        rewiredController.SetButtonValue("PositionLights",  BabelInput.GetButtonValue(BabelSignal.PositionLights));
        rewiredController.SetButtonValue("BeamLights",      BabelInput.GetButtonValue(BabelSignal.BeamLights));
        rewiredController.SetButtonValue("FullBeamLights",  BabelInput.GetButtonValue(BabelSignal.FullBeamLights));

        rewiredController.SetButtonValue("LightsBurst",     BabelInput.GetButtonValue(BabelSignal.LightsBurst));

        rewiredController.SetAxisValue("Throttle",      BabelInput.GetAxisValue(BabelSignal.Throttle));
        rewiredController.SetAxisValue("Clutch",        BabelInput.GetAxisValue(BabelSignal.Clutch));

        // Escape is a chord: it is pressed only in an update where DPadUp and DPadDown both read
        // above 0.5, while both still report as their own buttons.
        rewiredController.SetButtonValue("Escape", BabelInput.GetButtonValue(BabelSignal.DPadUp) && BabelInput.GetButtonValue(BabelSignal.DPadDown));
    }

    public override string GetControllerName()
    {
        return "Babel";
    }

    protected void SetButton(string rewiredName, BabelSignal signal)
    {
        rewiredController.SetButtonValue(rewiredName, BabelInput.GetButtonValue(signal));
    }

    /// <summary>
    /// Each button is the negation of two signals. For example, GearEnable 0 and GearUp 0 press
    /// AutomaticModeUp, while GearEnable above 0.5 releases both Up and Down.
    /// </summary>
    protected virtual void SetAutomaticMode()
    {
        rewiredController.SetButtonValue("AutomaticModeUp",     !BabelInput.GetButtonValue(BabelSignal.GearEnable) && !BabelInput.GetButtonValue(BabelSignal.GearUp));
        rewiredController.SetButtonValue("AutomaticModeDown",   !BabelInput.GetButtonValue(BabelSignal.GearEnable) && !BabelInput.GetButtonValue(BabelSignal.GearDown));
    }

    /// <summary>
    /// Passes the raw wheel reading to MathUtils.Scale with source range 0..1 and target -1..1; for
    /// a linear Scale, 0.5 becomes 0 and 0.25 becomes -0.5.
    /// </summary>
    protected virtual void ScaleWheelValue()
    {
        float value = BabelInput.GetAxisValue(BabelSignal.Wheel);
        value = MathUtils.Scale(value, 0, 1, -1, 1);
        
        rewiredController.SetAxisValue("Wheel", value);
    }

    /// <summary>
    /// Full shifts use the same GearEnable test as SetAutomaticMode; the Mid and neutral buttons
    /// are pressed while their signal reads at or below 0.5.
    /// </summary>
    protected virtual void SetSecuencialGears()
    {
        rewiredController.SetButtonValue("FullGearUp",  !BabelInput.GetButtonValue(BabelSignal.GearEnable) && !BabelInput.GetButtonValue(BabelSignal.GearUp));
        rewiredController.SetButtonValue("FullGearDown",!BabelInput.GetButtonValue(BabelSignal.GearEnable) && !BabelInput.GetButtonValue(BabelSignal.GearDown));

        rewiredController.SetButtonValue("MidGearUp",   !BabelInput.GetButtonValue(BabelSignal.GearSW_Hi));
        rewiredController.SetButtonValue("MidGearDown", !BabelInput.GetButtonValue(BabelSignal.GearSW_Lo));

        rewiredController.SetButtonValue("SecuencialGearN", !BabelInput.GetButtonValue(BabelSignal.GearNeutral));
    }

    protected virtual void RemapGearAxisToButtons()
    {
        // Mathf.RoundToInt sends halves to the even integer, so 2.6 gives Gear3, 2.5 gives Gear2
        // and -0.4 gives GearN; a value rounding outside -1..8 releases all ten.
        int gearValue = Mathf.RoundToInt(BabelInput.GetAxisValue(BabelSignal.Gear));
        bool isGearSW_MSignalActive = BabelInput.GetButtonValue(BabelSignal.GEARSW_M);

        // SplitterUp and SplitterDown are always opposite, so exactly one of them is pressed on
        // every call.
        rewiredController.SetButtonValue("SplitterUp",  isGearSW_MSignalActive);
        rewiredController.SetButtonValue("SplitterDown",!isGearSW_MSignalActive);

        rewiredController.SetButtonValue("GearR1",  gearValue == -1);
        rewiredController.SetButtonValue("GearN",   gearValue ==  0);
        rewiredController.SetButtonValue("Gear1",   gearValue ==  1);
        rewiredController.SetButtonValue("Gear2",   gearValue ==  2);
        rewiredController.SetButtonValue("Gear3",   gearValue ==  3);
        rewiredController.SetButtonValue("Gear4",   gearValue ==  4);
        rewiredController.SetButtonValue("Gear5",   gearValue ==  5);
        rewiredController.SetButtonValue("Gear6",   gearValue ==  6);
        rewiredController.SetButtonValue("Gear7",   gearValue ==  7);
        rewiredController.SetButtonValue("Gear8",   gearValue ==  8);
    }

    /// <summary>
    /// The positive button wins when both are pressed: both gives 1, only the negative gives -1,
    /// and neither gives 0.
    /// </summary>
    protected float TransformTwoButtonsToOneAxis(BabelSignal buttonToNegativeRange, BabelSignal buttonToPositiveRange)
    {
        return BabelInput.GetButtonValue(buttonToPositiveRange) ? 1 :
               BabelInput.GetButtonValue(buttonToNegativeRange) ? -1 :
               0;
    }

    protected void SetAxis(string axis, BabelSignal babelAxis)
    {
        SetAxis(axis, BabelInput.GetAxisValue(babelAxis));
    }

    /// <summary>
    /// General form of ScaleWheelValue: rescales the raw reading from minRaw..maxRaw to
    /// minAxis..maxAxis through MathUtils.Scale before storing it.
    /// </summary>
    protected void SetAxis(string axis, BabelSignal babelAxis, float minRaw, float maxRaw, float minAxis, float maxAxis)
    {
        float value = BabelInput.GetAxisValue(babelAxis);
        value = MathUtils.Scale(value, minRaw, maxRaw, minAxis, maxAxis);
        SetAxis(axis, value);
    }

    private void SetAxis(string axis, float value)
    {
        rewiredController.SetAxisValue(axis, value);
    }
}
