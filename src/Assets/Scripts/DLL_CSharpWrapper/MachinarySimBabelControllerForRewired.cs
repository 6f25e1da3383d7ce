/*
 * Extends the truck mapping for the machinery simulator. GetInputsFromHardware first runs the
 * inherited truck mapping, then writes machinery controls such as stabilizers, joysticks, tracks
 * and bucket on top of it. Because these writes come after the base call, any element that the
 * base also writes ends with the value set here. The gear-axis, automatic-mode and sequential-gear
 * hooks are emptied, so inherited calls to them do nothing. The retarder hook maps a four-position
 * lever to four buttons.
 */
using UnityEngine;
using Object = System.Object;

public class MachinarySimBabelControllerForRewired : SimesTruckBabelControllerForRewired
{
    public override void GetInputsFromHardware()
    {
        base.GetInputsFromHardware();
        rewiredController.SetButtonValue("Gear2", BabelInput.GetButtonValue(BabelSignal.ReverseGear));
        // Gear3 is the centre position: it is pressed only when neither ForwardGear nor
        // ReverseGear reads true. Gear4 and Drive both follow ForwardGear.
        rewiredController.SetButtonValue("Gear3", !BabelInput.GetButtonValue(BabelSignal.ReverseGear) && !BabelInput.GetButtonValue(BabelSignal.ForwardGear));
        rewiredController.SetButtonValue("Gear4", BabelInput.GetButtonValue(BabelSignal.ForwardGear));
        // The horn sounds if any of the three claxon signals is set.
        rewiredController.SetButtonValue("Claxon", BabelInput.GetButtonValue(BabelSignal.Claxon1) || BabelInput.GetButtonValue(BabelSignal.Claxon2) || BabelInput.GetButtonValue(BabelSignal.Claxon3));
        rewiredController.SetButtonValue("Drive", BabelInput.GetButtonValue(BabelSignal.ForwardGear));
        rewiredController.SetButtonValue("Wiper2", BabelInput.GetButtonValue(BabelSignal.Wiper));
        rewiredController.SetButtonValue("LoadingBrake", BabelInput.GetButtonValue(BabelSignal.LoadBrake));
        // This is inverted: the limiter is enabled while the disabler switch reads false.
        rewiredController.SetButtonValue("EnableSafetySpeedLimiter", !BabelInput.GetButtonValue(BabelSignal.SpeedLimiterDisabler));

        rewiredController.SetButtonValue("CruiseMode", BabelInput.GetButtonValue(BabelSignal.CruiseMode));
        rewiredController.SetButtonValue("RetarderMode", BabelInput.GetButtonValue(BabelSignal.RetarderMode));
        rewiredController.SetButtonValue("SetSpeed&SpeedDown", BabelInput.GetButtonValue(BabelSignal.SetOrSpeedDown));
        rewiredController.SetButtonValue("SpeedUp", BabelInput.GetButtonValue(BabelSignal.SpeedUp));
        
        
        SetButton("SideshiftMQLeft", BabelSignal.SideshiftLeft);
        SetButton("SideshiftMQRight", BabelSignal.SideshiftRight);
        SetButton("StabilizerLeftUp", BabelSignal.StabilizerLeftUp);
        SetButton("StabilizerLeftDown", BabelSignal.StabilizerLeftDown);
        SetButton("StabilizerRightUp", BabelSignal.StabilizerRightUp);
        SetButton("StabilizerRightDown", BabelSignal.StabilizerRightDown);
        SetButton("BackhoeMode", BabelSignal.BackhoeMode);
        SetButton("WorkLights", BabelSignal.WorkLights);
        SetButton("RabbitTurtleMode", BabelSignal.RabbitMode);
        SetButton("BucketLocked", BabelSignal.BucketLocked);
        SetButton("SnowplowRotaryLights", BabelSignal.RotaryLights);

        // RetarderPedal takes its value from the Clutch signal.
        SetAxis("RetarderPedal", BabelSignal.Clutch);
        SetAxis("Left Stick X", BabelSignal.LeftStickX, 0,1,-1,1);
        SetAxis("Left Stick Y", BabelSignal.LeftStickY, 0,1,-1,1);
        SetAxis("Right Stick X", BabelSignal.RightStickX, 0,1,-1,1);
        SetAxis("Right Stick Y", BabelSignal.RightStickY, 0,1,-1,1);

        rewiredController.SetAxisValue("HandAccelerator", BabelInput.GetAxisValue(BabelSignal.HandAccelerator));
        
        // The small-stick axes are built from the stabilizer signals, which were also sent above
        // as separate buttons.
        SetSmallSticks();

        SetButton("LeftStickLeftButton", BabelSignal.LeftStickLeftButton);
        SetButton("LeftStickRightButton", BabelSignal.LeftStickRightButton);
        SetButton("LeftStickBackButton", BabelSignal.LeftStickBackButton);
        
        ScaleAxis();
        SetButtonBucketBehaviour();
    }

    private void SetSmallSticks()
    {
        SetSmallStick("Left Small Stick X", BabelSignal.StabilizerLeftDown, BabelSignal.StabilizerLeftUp);
        SetSmallStick("Right Small Stick X", BabelSignal.StabilizerRightDown, BabelSignal.StabilizerRightUp);
    }

    /// <summary>
    /// The Down signal is passed as the negative button and the Up signal as the positive one, so
    /// the axis sign follows the direction pressed.
    /// </summary>
    private void SetSmallStick(string axisName, BabelSignal negativeButton, BabelSignal positiveButton)
    {
        var value = TransformTwoButtonsToOneAxis(negativeButton, positiveButton);
        rewiredController.SetAxisValue(axisName, value);
    }

    /// <summary>
    /// Both track axes use the same Scale arguments that the joystick axes pass to SetAxis above.
    /// </summary>
    private void ScaleAxis()
    {
        var valueLeftTrack = BabelInput.GetAxisValue(BabelSignal.LeftTrack);
        valueLeftTrack = valueLeftTrack.Scale(0,1, -1,1);
        rewiredController.SetAxisValue("TracksLeft", valueLeftTrack);
        
        var valueRigthTrack = BabelInput.GetAxisValue(BabelSignal.RightTrack);
        valueRigthTrack = valueRigthTrack.Scale(0,1, -1,1);
        rewiredController.SetAxisValue("TracksRight", valueRigthTrack);
    }

    /// <summary>
    /// EnableFloatingDump is cleared first, so it stays set only in the FloatingDump branch.
    /// Priority runs BucketUp, then BucketDown, then FloatingDump: with BucketUp and FloatingDump
    /// both held, Dump is 1 and floating stays off. FloatingDump sets the same -1 as BucketDown but
    /// also enables floating.
    /// </summary>
    private void SetButtonBucketBehaviour()
    {
        rewiredController.SetButtonValue("EnableFloatingDump", false);
        if (BabelInput.GetButtonValue(BabelSignal.BucketUp))
        {
            rewiredController.SetAxisValue("Dump", 1);
        }else if (BabelInput.GetButtonValue(BabelSignal.BucketDown))
        {
            rewiredController.SetAxisValue("Dump", -1);
        }else if (BabelInput.GetButtonValue(BabelSignal.FloatingDump))
        {
            rewiredController.SetAxisValue("Dump", -1);
            rewiredController.SetButtonValue("EnableFloatingDump", true);
        }else if (!BabelInput.GetButtonValue(BabelSignal.BucketUp) && !BabelInput.GetButtonValue(BabelSignal.BucketDown))
        {
            rewiredController.SetAxisValue("Dump", 0);
        }
    }

    /// <summary>
    /// Retarder1 is the default position: it is pressed when none of Retarder0, Retarder2 or
    /// Retarder3 is set.
    /// </summary>
    protected override void SetRetarder()
    {
        rewiredController.SetButtonValue("Retarder0", BabelInput.GetButtonValue(BabelSignal.Retarder0));
        rewiredController.SetButtonValue("Retarder1", !BabelInput.GetButtonValue(BabelSignal.Retarder0) && !BabelInput.GetButtonValue(BabelSignal.Retarder2) && !BabelInput.GetButtonValue(BabelSignal.Retarder3));
        rewiredController.SetButtonValue("Retarder2", BabelInput.GetButtonValue(BabelSignal.Retarder2));
        rewiredController.SetButtonValue("Retarder3", BabelInput.GetButtonValue(BabelSignal.Retarder3));
    }

    /// <summary>
    /// This override is empty, as are SetAutomaticMode and SetSecuencialGears. Gear state for this
    /// controller reaches Rewired through the Gear2 to Gear4 buttons written in
    /// GetInputsFromHardware.
    /// </summary>
    protected override void RemapGearAxisToButtons()
    {
    }

    protected override void SetAutomaticMode()
    {
    }

    protected override void SetSecuencialGears()
    {
        
    }
}
