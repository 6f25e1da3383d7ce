/*
 * Exposes an infraction's id, time and body under INFRACTION_ERROR_* XML element names by
 * forwarding to the ignored HistoryLog properties, so category and counter stay out of the XML.
 */
using TellaDor.Services;
using TellaDor.Services.Infraction;
using System;
using System.Xml;
using System.Xml.Serialization;

[Serializable]
public class InfractionHistoryLog : HistoryLog
{
    /// <summary>
    /// The parameterless constructor is what XmlSerializer uses when reading.
    /// </summary>
    public InfractionHistoryLog() { }

    public InfractionHistoryLog(InfractionEventData infraction) : base(infraction) { }

    public InfractionHistoryLog(InfractionEventData infraction, ILocalizationService localization) : base(infraction, localization) { }

    /// <summary>
    /// The setter lets XmlSerializer restore the value on load.
    /// </summary>
    [XmlElement("INFRACTION_ERROR_ID")]
    public string ErrorId
    {
        get { return InfractionErrorId; }
        set { InfractionErrorId = value; }
    }

    [XmlElement("INFRACTION_ERROR_TIME")]
    public string Time
    {
        get { return InfractionTime; }
        set { InfractionTime = value; }
    }

    [XmlElement("INFRACTION_ERROR_BODY")]
    public string Body
    {
        get { return InfractionBody; }
        set { InfractionBody = value; }
    }

    public override string ToString()
    {
        return "[InfractionHistoryLog: InfractionErrorId=" + ErrorId + ", InfractionTime=" + Time + ", InfractionBody=" + Body + "]";
    }
}
