/*
 * Turns a vehicle breakdown into an event-history entry with a three-digit id, a minutes:seconds
 * time stamp and the breakdown id's name as body, keeping the breakdown itself as custom data.
 */
using System;
using TellaDor.EventLog;
using VehicleDynamics.Breakdown;

[Serializable]
public class BreakdownHistoryLog : EventHistory
{
    public BreakdownHistoryLog() { }

    public BreakdownHistoryLog(Breakdown breakdown, float time) : base(breakdown)
    {
        var breakdownID = StringUtils.ToEnum(breakdown.Id.ToString(), SocratesBreakdownID.Unknown);
        Id = ((int)breakdownID).ToString("000");
        // Hours are dropped, so 3725 s gives 02:05.
        var ts = TimeSpan.FromSeconds(time);
        Time = string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
        Body = breakdown.Id.ToString();
    }

    public override string ToString()
    {
        return string.Format("[BreakdownHistoryLog: Id={0}, Time={1}, Body={2}]", Id, Time, Body);
    }
}
