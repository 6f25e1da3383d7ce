using System;
using System.Xml.Serialization;

namespace TellaDor.Configuration
{
    /// <summary>
    /// Access data of the Foscam camera of one simulator: key is the simulator's serial number.
    /// </summary>
    [Serializable]
    public class FoscamConfigParam : BaseParam
    {
        public FoscamConfigParam()
        {
        }

        [XmlAttribute("user")]
        public string User { get; set; }

        [XmlAttribute("password")]
        public string Password { get; set; }

        [XmlAttribute("ip")]
        public string Ip { get; set; }

        [XmlAttribute("port")]
        public string Port { get; set; }
    }
}
