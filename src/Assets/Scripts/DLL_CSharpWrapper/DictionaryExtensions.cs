using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Helpers on dictionaries.
/// </summary>
public static class DictionaryExtensions
{
    /// <summary>
    /// Sets every entry of the dictionary to the value, keeping its keys.
    /// </summary>
    public static void SetValueToAll<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TValue value)
    {
        foreach (var key in dictionary.Keys.ToList())
        {
            dictionary[key] = value;
        }
    }
}
