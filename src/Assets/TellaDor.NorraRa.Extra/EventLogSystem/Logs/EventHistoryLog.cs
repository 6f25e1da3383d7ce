/*
 * Event-history entry built from an id and a time in seconds, with Body left unset; for example id
 * 7 at 65.2 s gives Id 007 and Time 01:05.
 */
using TellaDor.Services.Infraction;
using System;
using VehicleDynamics.Breakdown;

[Serializable]
public class EventHistoryLog : EventHistory
{
    public EventHistoryLog() { }

    public EventHistoryLog(int id, float time)
    {
        Id = id.ToString("000");
        var ts = TimeSpan.FromSeconds(time);
        Time = string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
    }

    public override string ToString()
    {
        return string.Format("[EventHistoryLog: Id={0}, Time={1}, Body={2}]", Id, Time, Body);
    }
}
