/*
 * Pairs an integer id with a value kept as a string, and converts that value to and from other
 * types on demand.
 */
using System;

[Serializable]
public abstract class BasicParameterValue
{
    public int       id;
    public abstract  string value { get; set; }

    public BasicParameterValue(int id, string value)
    {
        this.id = id;
        this.value = value;
    }

    /// <summary>
    /// An empty or null value converts as "0", so numeric types read as zero. The conversion uses
    /// the current culture and throws on text it cannot parse.
    /// </summary>
    public T GetValue<T> ()
    {
        if (String.IsNullOrEmpty (value))
            return (T)Convert.ChangeType ("0", Type.GetTypeCode (typeof (T)));
        return (T)Convert.ChangeType (value, Type.GetTypeCode (typeof (T)));
    }

    public void SetValue (object value)
    {
        this.value = (string)Convert.ChangeType (value, Type.GetTypeCode (typeof (String)));
    }
}
