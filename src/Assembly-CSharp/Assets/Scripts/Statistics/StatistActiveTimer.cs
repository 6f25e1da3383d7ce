/*
 * Adds up the game time a data-bus value stays above zero. A rising edge records Time.time in
 * InitTime, and a falling edge adds the elapsed span to time; repeated values with no state change
 * do nothing.
 */
using UnityEngine;

using TellaDor.Services.Statistics;

public class StatistActiveTimer : Statist
{
    protected bool Value = false;
    protected bool OldValue = false;

    protected float time = 0.0f;
    protected float InitTime;

    public StatistActiveTimer(string header, DataBusKey key) : base(header, key) { }

    protected override void OnChangedValue(DataBusObject obj)
    {
        Value = ((float)obj.Value) > 0.0f;

        if (OldValue != Value)
        {
            if (Value)
            {
                InitTime = Time.time;
            }
            else
            {
                time += (Time.time - InitTime);
            }
        }

        OldValue = Value;
    }

    public override void OnFinalValue()
    {
        // Forcing a zero closes any span still open, so a value that is active at the end still
        // counts; for example, active from 10 s until the end at 25 s adds 15.
        OnChangedValue(new DataBusObject(_key, 0.0f));
    }

    public override object GetResponse()
    {
        return time;
    }
}
