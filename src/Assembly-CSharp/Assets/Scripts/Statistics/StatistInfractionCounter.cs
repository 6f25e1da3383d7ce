/*
 * Reports how many times one infraction has happened, taking the count from the infraction service
 * instead of the data bus, so the key is set to null. SubscribeBus ignores the bus it is given and
 * registers Callback for every infraction; OnDisable removes it again. OnChangedValue is left
 * empty because nothing calls it through the bus.
 */
using UnityEngine;

using TellaDor.Services.Statistics;
using TellaDor.Services.Infraction;
using TellaDor.Services;

public class StatistInfractionCounter : Statist
{
    private IInfractionService infractionService;
    private InfractionId id;

    protected int counter = 0;

    public StatistInfractionCounter(string header, InfractionId id,IInfractionService infractionService) : base(header)
    {
        this.infractionService = infractionService;
        this.id = id;
        _key = null;
    }

    public override void SubscribeBus(IDataBusService busService)
    {
        infractionService.SubscribeAnyInfraction(Callback);
    }

    public override void OnDisable()
    {
        infractionService.UnSubscribeAnyInfraction(Callback);
    }

    protected override void OnChangedValue(DataBusObject obj)
    {
        
    }

    protected virtual void Callback(InfractionEventData data)
    {
        if (data.Id.Equals(id))
        {
            // Copies the service's running Count rather than incrementing it, so this keeps the
            // latest total for the matching id.
            this.counter = data.Count;
        }
    }

    public override object GetResponse()
    {
        return counter;
    }
}
