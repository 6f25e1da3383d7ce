/*
 * Captures one data bus value when the exercise ends and returns it as this statistic's response.
 */
using TellaDor;
using TellaDor.Services;
using TellaDor.Utils;
using UnityEngine;

public class EndExerciseStatist: Statist
{
    private object finalStatistic;
    public EndExerciseStatist(string header, DataBusKey key, string locution): base(header, key, locution)
    {
    }

    /// <summary>
    /// Keeps the bus for the final read without subscribing to value changes.
    /// </summary>
    public override void SubscribeBus(IDataBusService busService)
    {
        this.busService = busService;
    }

    public override void OnDisable()
    {
    }

    /// <summary>
    /// Reads the key once, if the bus is ready. Otherwise, or if the read fails, GetResponse
    /// returns null.
    /// </summary>
    public override void OnFinalValue()
    {
        if (ObjectUtil.IsNotNull(busService) && busService.IsServiceReady)
        {
            DataBusObject tempObject;
            if (busService.TryRead(_key.key, out tempObject))
                finalStatistic = (object) tempObject.Value;
        }
    }

    protected override void OnChangedValue(DataBusObject obj)
    {
    }

    public override object GetResponse()
    {
        return finalStatistic;
    }
}
