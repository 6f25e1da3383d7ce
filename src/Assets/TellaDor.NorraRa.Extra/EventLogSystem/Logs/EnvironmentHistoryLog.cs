/*
 * Builds an event-history entry from a numeric id, a text value and a time in seconds, padding the
 * id to at least three digits and formatting the time as minutes:seconds.
 */
using TellaDor.Services.Infraction;
using System;
using VehicleDynamics.Breakdown;

[Serializable]
public class EnvironmentHistoryLog : EventHistoryLog
{
    public EnvironmentHistoryLog() { }

    public EnvironmentHistoryLog(int id, string val, float time)
    {
        Id = id.ToString("000");
        var ts = TimeSpan.FromSeconds(time);
        Time = string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
        Body = val;
    }

    public override string ToString()
    {
        return string.Format("[EnvironmentHistoryLog: Id={0}, Time={1}, Body={2}]", Id, Time, Body);
    }
}
