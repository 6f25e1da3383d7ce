using System;

public static class MathUtils
{
    private const float Epsilon = 1e-5f;

    /// <summary>
    /// Maps a value from one range to another, linearly and without clamping: 0.5f.Scale(0, 1, -1, 1) -> 0
    /// (a Babel pedal 0..1 to a Rewired axis -1..1; an axis -1..1 to 1..-1 inverts it).
    /// </summary>
    public static float Scale(this float value, float fromMin, float fromMax, float toMin, float toMax)
    {
        float fromRange = fromMax - fromMin;
        if (Math.Abs(fromRange) < float.Epsilon)
        {
            return toMin;
        }

        return toMin + (value - fromMin) * (toMax - toMin) / fromRange;
    }

    public static bool AreEquals(float a, float b)
    {
        return Math.Abs(a - b) < Epsilon;
    }

    public static bool IsMultipleOf(int value, int divisor)
    {
        return divisor != 0 && value % divisor == 0;
    }

    /// <summary>
    /// The fractional part of a value, rounded to the given decimals: GetDecimalPart(3.1415f, 2) -> 0.14
    /// </summary>
    public static float GetDecimalPart(float value, int decimals)
    {
        return (float)Math.Round(value - Math.Truncate(value), decimals);
    }
}
