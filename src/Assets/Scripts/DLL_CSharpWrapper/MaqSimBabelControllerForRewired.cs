/*
 * Maps one poll of Babel hardware signals onto the machine simulator's Rewired controller in a
 * single pass, covering lights, pedals, joysticks, tracks, the gear selector, work modes and
 * bucket controls. Signals are copied either directly or through the base SetAxis and SetButton
 * helpers, and the extra arguments on several SetAxis calls rescale levers and joysticks. A few
 * buttons are derived so that each group of alternative modes has at least one member pressed:
 * TurtleMode, PowerMode and EqualPriority are pressed when their counterparts are not. The
 * gear-axis, automatic-mode and sequential-gear hooks are empty; gear state arrives as the
 * Reverse, Neutral and Drive buttons instead.
 */
using UnityEngine;
using Object = System.Object;

public class MaqSimBabelControllerForRewired : AbstractBabelControllerForRewiredBase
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

        // The horn combines four claxon signals through the overridable IsClaxonEnabled.
        rewiredController.SetButtonValue("Claxon", IsClaxonEnabled());
        rewiredController.SetButtonValue("PositionLights", BabelInput.GetButtonValue(BabelSignal.PositionLights));
        rewiredController.SetButtonValue("BeamLights", BabelInput.GetButtonValue(BabelSignal.BeamLights));
        rewiredController.SetButtonValue("FullBeamLights", BabelInput.GetButtonValue(BabelSignal.FullBeamLights));
        rewiredController.SetButtonValue("LightsBurst", BabelInput.GetButtonValue(BabelSignal.LightsBurst));

        rewiredController.SetAxisValue("Throttle", BabelInput.GetAxisValue(BabelSignal.Throttle));

        // Escape fires only while DPadUp and DPadDown are held together.
        rewiredController.SetButtonValue("Escape",BabelInput.GetButtonValue(BabelSignal.DPadUp) && BabelInput.GetButtonValue(BabelSignal.DPadDown));

        // RetarderPedal is fed from the Clutch signal.
        SetAxis("RetarderPedal", BabelSignal.Clutch); 
        SetAxis("Brake", BabelSignal.Brake);
        SetAxis("TracksRight", BabelSignal.RightTrack,0,1,-1,1);
        SetAxis("TracksLeft", BabelSignal.LeftTrack,0,1,-1,1);
        SetAxis("LeftJoyStickX", BabelSignal.LeftStickX,0,1,-1,1);
        SetAxis("LeftJoyStickY", BabelSignal.LeftStickY,0,1,-1,1);
        SetAxis("RightJoyStickX", BabelSignal.RightStickX,0,1,-1,1);
        SetAxis("RightJoyStickY", BabelSignal.RightStickY,0,1,-1,1);
        
        SetAxis("RpmHandler", BabelSignal.RPMVibration);

        ScaleWheelValue();
        SetButton("Warning", BabelSignal.Warning);
        SetButton("Wiper1", BabelSignal.Wiper1);
        SetButton("Wiper2", BabelSignal.Wiper2);
        SetButton("Wiper3", BabelSignal.Wiper3);
        SetButton("Key1", BabelSignal.Key1);
        SetButton("Key2", BabelSignal.Key2);
        SetButton("HandBrake", BabelSignal.HandBrake);
        SetButton("Belt", BabelSignal.Belt);
        SetButton("Reverse", BabelSignal.ReverseGear);
        SetButton("Neutral", BabelSignal.GearNeutral);
        SetButton("Drive", BabelSignal.ForwardGear);
        SetButton("RabbitMode", BabelSignal.RabbitMode);
        // TurtleMode mirrors RabbitMode inverted, so exactly one of the two buttons is pressed on
        // each poll.
        rewiredController.SetButtonValue("TurtleMode", !BabelInput.GetButtonValue(BabelSignal.RabbitMode));
        SetButton("BucketLocked", BabelSignal.BucketLocked);
        SetButton("HeavyLoadMode", BabelSignal.HeavyLoadMode);
        SetButton("EcoMode", BabelSignal.EcoMode);
        // PowerMode is pressed when neither EcoMode nor HighPowerMode is set. If both are set,
        // PowerMode stays released while both of them are pressed.
        rewiredController.SetButtonValue("PowerMode", !BabelInput.GetButtonValue(BabelSignal.EcoMode) && !BabelInput.GetButtonValue(BabelSignal.HighPowerMode));
        SetButton("HighPowerMode", BabelSignal.HighPowerMode);
        SetButton("BoomPrority", BabelSignal.BoomPriority);
        SetButton("SwingPriority", BabelSignal.SwingPriority);
        // EqualPriority follows the same rule for the boom and swing priority signals.
        rewiredController.SetButtonValue("EqualPriority", !BabelInput.GetButtonValue(BabelSignal.BoomPriority) && !BabelInput.GetButtonValue(BabelSignal.SwingPriority));
        SetButton("AguilonMode", BabelSignal.BlockAguilonMode);
        SetButton("IdleMode", BabelSignal.IdleEngine);
        SetButton("RotatingLight", BabelSignal.RotaryLights);
        SetButton("DumpDown", BabelSignal.BucketDown);
        SetButton("DumpUp", BabelSignal.BucketUp);
        SetButton("FloatingDump", BabelSignal.FloatingDump);
        SetButton("FixedDump", BabelSignal.FixedDump);
        SetButton("LoadBrake", BabelSignal.LoadBrake);
        // ParkingBrake repeats the HandBrake signal that was already sent under the HandBrake
        // name.
        SetButton("ParkingBrake", BabelSignal.HandBrake);
        SetButton("SpeedLimitDisabler", BabelSignal.SpeedLimiterDisabler);
        SetButton("DriveLights", BabelSignal.BeamLights);
        SetButton("WorkAndDriveLights", BabelSignal.WorkLights);
        SetButton("CruiseMode", BabelSignal.CruiseMode);
        SetButton("RetarderMode", BabelSignal.RetarderMode);
        SetButton("GrillsDry", BabelSignal.GrillsDry);
        SetButton("SetSpeed&SpeedDown", BabelSignal.SetOrSpeedDown);
        SetButton("SpeedUp", BabelSignal.SpeedUp);
        SetButton("BlockSticks", BabelSignal.BlockSticks);
    }
    
    public override string GetControllerName()
    {
        return "BabelMaqSim";
    }

    protected override void RemapGearAxisToButtons()
    {
    }

    protected override void SetAutomaticMode()
    {


    }

    protected override void SetSecuencialGears()
    {

    }

    /// <summary>
    /// Being virtual, a subclass can replace this rule. Here any one of Claxon, Claxon1, Claxon2 or
    /// Claxon3 is enough to sound the horn.
    /// </summary>
    protected virtual bool IsClaxonEnabled()
    {
        return BabelInput.GetButtonValue(BabelSignal.Claxon) || BabelInput.GetButtonValue(BabelSignal.Claxon1) || BabelInput.GetButtonValue(BabelSignal.Claxon2) || BabelInput.GetButtonValue(BabelSignal.Claxon3);
    }
}
