// Stand-in for the driver of the cockpit's force-feedback devices that the output service drives (the steering
// wheel's self-aligning torque and vibration, the brake pedal's vibration, the locks of the steering and the gear
// lever): no device is connected here, so it only holds what it was last sent, as the devices would.
public static class ForceFeedback
{
    public static float SelfAligningTorque { get; set; }

    public static float WheelVibration { get; set; }

    public static float BrakePedalVibration { get; set; }

    public static bool SteeringLocked { get; set; }

    public static bool GearboxLocked { get; set; }

    /// <summary>The devices' default feeling: no torque, no vibration, nothing locked.</summary>
    public static void SetDefault()
    {
        SelfAligningTorque = 0f;
        WheelVibration = 0f;
        BrakePedalVibration = 0f;
        SteeringLocked = false;
        GearboxLocked = false;
    }
}
