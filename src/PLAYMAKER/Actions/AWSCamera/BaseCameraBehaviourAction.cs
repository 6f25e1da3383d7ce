using HutongGames.PlayMaker;

/// <summary>
/// Base of the PlayMaker actions that move a logic camera (its behaviours), with the angle helpers they share.
/// </summary>
public abstract class BaseCameraBehaviourAction : FsmStateAction
{
    /// <summary>
    /// Brings an angle into -360..360 and clamps it between min and max (degrees).
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360f)
        {
            angle += 360f;
        }

        if (angle > 360f)
        {
            angle -= 360f;
        }

        return UnityEngine.Mathf.Clamp(angle, min, max);
    }
}
