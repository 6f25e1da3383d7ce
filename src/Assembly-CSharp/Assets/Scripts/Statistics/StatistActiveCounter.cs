/*
 * Counts rising edges of a data-bus value: each change from zero or below to above zero adds one
 * to the inherited counter, and staying active adds nothing.
 */
using UnityEngine;

using TellaDor.Services.Statistics;

public class StatistActiveCounter : StatistCounter
{
    protected bool Value = false;
    protected bool OldValue = false;

    public StatistActiveCounter(string header, DataBusKey key) : base(header, key) { }

    protected override void OnChangedValue(DataBusObject obj)
    {
        Value = (((float)obj.Value) > 0.0f ? true : false);

        if (OldValue != Value)
            if (Value)
                counter++;

        OldValue = Value;
    }

    public override void OnFinalValue()
    {
        // Feeding 0 only resets OldValue to inactive; it never adds a count.
        OnChangedValue(new DataBusObject(_key, 0.0f));
    }
}
