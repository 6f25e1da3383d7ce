// Stand-in for the driver of the simulator's motion platform (the "Configuration_Motion" platform that the output
// service moves): no platform is connected here, so it only holds the pose, acceleration and rumble it was last
// sent, as the platform would be holding them.
using UnityEngine;

public static class MotionPlatform
{
    /// <summary>Whether the output of the feelings has been started.</summary>
    public static bool Started { get; private set; }

    /// <summary>The acceleration the platform gives the trainee, each axis -1..1.</summary>
    public static Vector3 Acceleration { get; set; }

    /// <summary>The pitch, yaw and roll of the platform, each -1..1.</summary>
    public static Vector3 Rotation { get; set; }

    /// <summary>The intensity of the platform's rumble, 0..1.</summary>
    public static float Rumble { get; private set; }

    /// <summary>Whether the rumble is the rough terrain's (else the smooth terrain's, the engine's).</summary>
    public static bool RoughRumble { get; private set; }

    public static void Start()
    {
        Started = true;
    }

    /// <summary>Back to the initial position: level, still, no rumble.</summary>
    public static void Home()
    {
        Acceleration = Vector3.zero;
        Rotation = Vector3.zero;
        SetRumble(0f, false);
    }

    public static void SetRumble(float intensity, bool rough)
    {
        Rumble = Mathf.Clamp01(intensity);
        RoughRumble = rough;
    }
}
