/*
 * Adds one for every data-bus change on its key, except that a zero value on the gear-change key
 * is not counted.
 */
using UnityEngine;

using TellaDor.Services.Statistics;

public class StatistCounter : Statist
{
    protected int counter = 0;
    protected object cda = 0;

    public StatistCounter(string header, DataBusKey key) : base(header, key) { }

    protected override void OnChangedValue(DataBusObject obj)
    {
        cda = obj.Value;

        // The (int) cast unboxes obj.Value, so on the gear-change key the value must be a boxed
        // int or the cast throws.
        if (obj.Id.key.Equals(StatisticId.GearNumberOfChanges.DataBusId.key)
            && (int)obj.Value == 0)
            return;

        counter++;
    }

    public override object GetResponse()
    {
        return counter;
    }
}
