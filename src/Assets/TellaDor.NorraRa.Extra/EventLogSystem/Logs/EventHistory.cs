/*
 * Event-log entry whose id, time and body strings are written as EVENT_ID, EVENT_TIME and
 * EVENT_BODY XML elements.
 */
using TellaDor.Services.Infraction;
using System;
using System.Xml.Serialization;

[Serializable]
public class EventHistory : EventLog
{
    public EventHistory() { }

    public EventHistory(System.Object obj) : base(obj) { }

    [XmlElement("EVENT_ID")]
    public string Id { get; set; }

    [XmlElement("EVENT_TIME")]
    public string Time { get; set; }

    [XmlElement("EVENT_BODY")]
    public string Body { get; set; }
}
