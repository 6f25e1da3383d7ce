/*
 * Pairs a DataBusKey with an untyped value so callers can test the value's runtime type before
 * casting. The checks use C# "is", so a null Value fails all four, and a string also passes
 * IsIEnumerable.
 */
using System.Collections;
using System.Collections.Generic;

public class DataBusObject
{
    public DataBusKey Id { get; set; }

    public object Value { get; set; }

    public DataBusObject()
    {
    }

    public DataBusObject(DataBusKey id, object value)
    {
        Id = id;
        Value = value;
    }

    public bool IsInt()
    {
        return Value is int;
    }
    
    public bool IsFloat()
    {
        return Value is float;
    }
    
    public bool IsString()
    {
        return Value is string;
    }

    public bool IsIEnumerable()
    {
        return Value is IEnumerable;
    }
}
