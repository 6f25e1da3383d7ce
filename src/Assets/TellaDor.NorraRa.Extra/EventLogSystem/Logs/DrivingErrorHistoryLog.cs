/*
 * Exposes an infraction's id, time and body under DRIVING_ERROR_* XML element names by forwarding
 * to the base HistoryLog properties, which are themselves kept out of XML, so category and counter
 * are not written.
 */
using TellaDor.Services;
using TellaDor.Services.Infraction;
using System;

[Serializable]
public class DrivingErrorHistoryLog : HistoryLog
{
    public DrivingErrorHistoryLog() { }

    public DrivingErrorHistoryLog(InfractionEventData infraction) : base(infraction) { }

    /// <summary>
    /// Also fills the body with the localized text for the infraction.
    /// </summary>
    public DrivingErrorHistoryLog(InfractionEventData infraction, ILocalizationService localization) : base(infraction, localization) { }

    [System.Xml.Serialization.XmlElement("DRIVING_ERROR_ID")]
    public string ErrorId
    {
        get { return InfractionErrorId; }
        set { InfractionErrorId = value; }
    }

    [System.Xml.Serialization.XmlElement("DRIVING_ERROR_TIME")]
    public string Time
    {
        get { return InfractionTime; }
        set { InfractionTime = value; }
    }

    [System.Xml.Serialization.XmlElement("DRIVING_ERROR_BODY")]
    public string Body
    {
        get { return InfractionBody; }
        set { InfractionBody = value; }
    }

    public override string ToString()
    {
        return "[DrivingErrorHistoryLog: InfractionErrorId=" + ErrorId + ", InfractionTime=" + Time + ", InfractionBody=" + Body + "]";
    }
}
