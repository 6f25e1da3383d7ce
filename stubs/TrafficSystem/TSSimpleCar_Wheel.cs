// Stand-in for iTS (Intelligent Traffic System)'s TSSimpleCar_Wheel: one wheel of a traffic car; turns (and, at the front, steers) with the car.
using UnityEngine;

public class TSSimpleCar_Wheel : MonoBehaviour
{
    public float radius = 0.35f;

    /// <summary>Current spin of the wheel, degrees.</summary>
    protected float spin;

    /// <summary>Adds the turn the wheel makes rolling the given distance, metres.</summary>
    public void Roll(float distance)
    {
        if (radius > 0f)
        {
            spin = Mathf.Repeat(spin + distance / (2f * Mathf.PI * radius) * 360f, 360f);
        }
    }

    public float Spin
    {
        get { return spin; }
    }
}
