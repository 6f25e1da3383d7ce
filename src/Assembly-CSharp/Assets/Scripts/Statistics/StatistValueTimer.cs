/*
 * Adds up the game time during which a data-bus value equals the target value given to the
 * constructor. Entering the target records Time.time, and leaving it adds the elapsed span to
 * time.
 */
using UnityEngine;

using TellaDor.Services.Statistics;

public class StatistValueTimer : Statist 
{
    protected object value;

    protected bool Value = false;
    protected bool OldValue = false;

    protected float time = 0.0f;
    protected float InitTime;

    public StatistValueTimer(string header, DataBusKey key, object value) : base(header, key) { this.value = value; }

    protected override void OnChangedValue(DataBusObject obj)
    {
        // Equals on boxed values also compares their types, so a boxed int 3 does not equal a
        // boxed float 3.
        Value = (obj.Value.Equals(value));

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
        // Sends -99, which closes an open span whenever it differs from the target value.
        OnChangedValue(new DataBusObject(_key, -99));
    }

    public override object GetResponse()
    {
        return time;
    }
}
