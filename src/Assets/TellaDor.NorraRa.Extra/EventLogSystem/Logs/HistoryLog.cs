/*
 * Converts an infraction event into display strings: the id padded to three digits, the time as
 * minutes:seconds, the category name and the occurrence count. Every property is excluded from
 * XML, so subclasses choose which ones to serialize under their own element names.
 */
using TellaDor.Services;
using TellaDor.Services.Infraction;
using System;
using System.Xml.Serialization;

[Serializable]
public class HistoryLog : EventLog
{
    public HistoryLog() { }

    /// <summary>
    /// Leaves InfractionBody null; the other constructor adds localized text.
    /// </summary>
    public HistoryLog(InfractionEventData infraction) : base(infraction)
    {
        InfractionErrorId = ((int)infraction.Id).ToString("000");
        var ts = TimeSpan.FromSeconds(infraction.Time);
        // For example 95 s gives 01:35; whole hours are not shown.
        InfractionTime = string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
        InfractionErrorCategory = infraction.Category.ToString();
        InfractionErrorCounter = infraction.Count;
    }

    public HistoryLog(InfractionEventData infraction, ILocalizationService localization) : base(infraction)
    {
        InfractionErrorId = ((int)infraction.Id).ToString("000");
        var ts = TimeSpan.FromSeconds(infraction.Time);
        InfractionTime = string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);
        InfractionErrorCategory = infraction.Category.ToString();
        // The body text comes from the localization service, looked up by the infraction's
        // locution key.
        InfractionBody = localization.Get(infraction.LocutionKey);
        InfractionErrorCounter = infraction.Count;
    }

    [XmlIgnore]
    public string InfractionErrorCategory { get; set; }
    [XmlIgnore]
    public int InfractionErrorCounter { get; set; }

    [XmlIgnore]
    public string InfractionErrorId { get; set; }

    [XmlIgnore]
    public string InfractionTime { get; set; }

    [XmlIgnore]
    public string InfractionBody { get; set; }

    public override string ToString()
    {
        return "[InfractionHistoryLog: InfractionErrorId=" + InfractionErrorId + ", InfractionTime=" + InfractionTime + ", InfractionBody=" + InfractionBody + "]";
    }
}
