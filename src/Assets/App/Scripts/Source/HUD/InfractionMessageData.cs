/*
 * Message data for infractions that adds nothing to BasicMessageData: each constructor passes its
 * message, icon, atlas and hideAt arguments unchanged to the matching base constructor.
 */
namespace TellaDor.HUD
{
    public class InfractionMessageData : BasicMessageData
    {
        public InfractionMessageData() : base() { }

        public InfractionMessageData(string message) : base(message) { }

        public InfractionMessageData(string message, string icon) : base(message, icon) { }

        public InfractionMessageData(string message, string icon, string atlas) : base(message, icon, atlas) { }

        public InfractionMessageData(string message, string icon, string atlas, float hideAt) : base(message, icon, atlas, hideAt) { }
    }
}
