// Stand-in for UNET's NetworkMessage: one received message as a handler sees it: its type, the connection it came
// on and a reader over its payload; ReadMessage<T> builds the sent message again from that payload.
namespace UnityEngine.Networking
{
    public class NetworkMessage
    {
        public const int MaxMessageSize = (64 * 1024) - 1;

        public short msgType;
        public NetworkConnection conn;
        public NetworkReader reader;
        public int channelId;

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
        {
            var msg = new TMsg();
            msg.Deserialize(reader);
            return msg;
        }

        public void ReadMessage<TMsg>(TMsg msg) where TMsg : MessageBase
        {
            msg.Deserialize(reader);
        }
    }
}
