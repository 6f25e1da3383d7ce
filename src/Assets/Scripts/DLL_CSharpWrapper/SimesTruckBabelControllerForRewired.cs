/// <summary>
/// The Babel cockpit of the truck (generic road vehicle) simulator: on top of the common signals it feeds the lights,
/// wipers, ignition key, brakes, retarder lever, driving aids, doors, seat belt, the wheel and the gearbox (H-pattern
/// gear axis, sequential lever and automatic selector) into the Rewired controller tagged "Babel".
/// </summary>
public class SimesTruckBabelControllerForRewired : AbstractBabelControllerForRewiredBase
{
    public override void GetInputsFromHardware()
    {
        base.GetInputsFromHardware();

        SetButton("FrontFogLights", BabelSignal.FrontFogLights);
        SetButton("BackFogLights", BabelSignal.BackFogLights);

        SetButton("Wiper1", BabelSignal.Wiper1);
        SetButton("Wiper2", BabelSignal.Wiper2);
        SetButton("Wiper3", BabelSignal.Wiper3);
        SetButton("Water", BabelSignal.Water);

        SetButton("Key1", BabelSignal.Key1);
        SetButton("Key2", BabelSignal.Key2);

        SetButton("Warning", BabelSignal.Warning);
        SetButton("HandBrake", BabelSignal.HandBrake);
        SetButton("Belt", BabelSignal.Belt);

        SetButton("DifferentialLock", BabelSignal.DifferentialLock);
        SetButton("ASR", BabelSignal.ASR);
        SetButton("ABS", BabelSignal.ABS);

        SetButton("OpenDoor1", BabelSignal.OpenDoor1);
        SetButton("OpenDoor2", BabelSignal.OpenDoor2);

        SetAxis("Brake", BabelSignal.Brake);
        SetAxis("TrailerBrake", BabelSignal.TrailerBrake);

        SetRetarder();
        ScaleWheelValue();
        RemapGearAxisToButtons();
        SetSecuencialGears();
        SetAutomaticMode();
    }

    /// <summary>
    /// The retarder lever: one button per notch.
    /// </summary>
    protected virtual void SetRetarder()
    {
        SetButton("Retarder1", BabelSignal.Retarder1);
        SetButton("Retarder2", BabelSignal.Retarder2);
        SetButton("Retarder3", BabelSignal.Retarder3);
        SetButton("Retarder4", BabelSignal.Retarder4);
        SetButton("Retarder5", BabelSignal.Retarder5);
    }
}
