using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Helpers over enum types: all the values of an enum, parsing a value by name, and bit-mask tests.
/// </summary>
public static class EnumUtils
{
    public static IEnumerable<T> GetValues<T>()
    {
        return Enum.GetValues(typeof(T)).Cast<T>();
    }

    /// <summary>The value of enum T named value (case sensitive); throws ArgumentException when there is none.</summary>
    public static T ParseValue<T>(string value)
    {
        return (T)Enum.Parse(typeof(T), value);
    }

    /// <summary>True when the bit of value (1 &lt;&lt; value) is set in mask, an enum used as a bit mask.</summary>
    public static bool HasValue<T>(T mask, T value)
    {
        return (Convert.ToInt64(mask) & (1L << Convert.ToInt32(value))) != 0;
    }
}
