/*
 * Base of all log entries: holds arbitrary custom data that is kept out of XML, and lets
 * XmlSerializer accept the two listed subclasses where an EventLog is declared.
 */
using TellaDor.Services.Infraction;
using System;
using System.Xml.Serialization;

[Serializable]
[XmlInclude(typeof(InfractionHistoryLog))]
[XmlInclude(typeof(DrivingErrorHistoryLog))]
public class EventLog
{
    [XmlIgnore]
    public System.Object customData;

    public EventLog() { }

    public EventLog(System.Object obj)
    {
        customData = obj;
    }

    public T GetEvent<T>()
    {
        return (T)customData;
    }
}
