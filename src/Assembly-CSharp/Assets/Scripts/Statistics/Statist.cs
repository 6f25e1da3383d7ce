/*
 * Abstract base for one statistic fed by a single data-bus key. SubscribeBus stores the bus and
 * registers OnChangedValue for the key, and each subclass accumulates its value in that callback.
 * At exercise end the caller runs OnFinalValue to close any pending state, then reads GetResponse.
 * BuildXmlNode wraps that response in a tag named after the header. OnDisable unregisters the same
 * callback through the stored bus.
 */
using UnityEngine;
using TellaDor.Framework.Component;

using TellaDor.Services.Statistics;
using TellaDor.Services.Infraction;
using TellaDor.Services;

public abstract class Statist
{
    protected IDataBusService busService;
    protected string _header;
    protected DataBusKey _key;
    protected string _locution;
    protected bool _inResultsScreen;

    public Statist(string header)
    {
        this._header = header;
    }

    public Statist(string header, DataBusKey key)
    {
        this._header = header;
        this._key = key;
    }

    public Statist(string header, DataBusKey key, string locution)
    {
        this._header = header;
        this._key = key;
        this._locution = locution;
    }

    public Statist(string header, DataBusKey key, string locution, bool inResultsScreen)
    {
        this._header = header;
        this._key = key;
        this._locution = locution;
        this._inResultsScreen = inResultsScreen;
    }

    public string Header { get { return _header; } }
    public string Locution { get { return _locution; } }
    public bool InResultsScreen { get { return _inResultsScreen; } }

    /// <summary>
    /// Does nothing by default; timers and edge counters override it to close a span or edge that
    /// is still open when results are read.
    /// </summary>
    public virtual void OnFinalValue()
    {

    }

    public virtual void SubscribeBus(IDataBusService busService)
    {
        this.busService = busService;
        if (ObjectUtil.IsNotNull(busService))
            busService.SubscribeOnChangeValue(_key, OnChangedValue);
    }

    protected abstract void OnChangedValue(DataBusObject obj);

    /// <summary>
    /// Uses the bus stored by SubscribeBus, so SubscribeBus must have run first or busService is
    /// still null.
    /// </summary>
    public virtual void OnDisable()
    {
        busService.UnsubscribeOnChangeValue(_key, OnChangedValue);
    }

    public abstract object GetResponse();

    public virtual string BuildXmlNode()
    {
        // For example, header "Gears" with a response of 3 gives "<Gears>3</Gears>".
        return "<" + _header + ">" + GetResponse().ToString() + "</" + _header + ">";
    }
}
