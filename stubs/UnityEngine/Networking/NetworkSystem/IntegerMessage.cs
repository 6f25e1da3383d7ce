// Stand-in for UNET's NetworkSystem.IntegerMessage: a message holding one int (the player controller id of the
// AddPlayer and RemovePlayer system messages).
namespace UnityEngine.Networking.NetworkSystem
{
    public class IntegerMessage : MessageBase
    {
        public int value;

        public IntegerMessage()
        {
        }

        public IntegerMessage(int v)
        {
            value = v;
        }

        public override void Deserialize(NetworkReader reader)
        {
            value = reader.ReadInt32();
        }

        public override void Serialize(NetworkWriter writer)
        {
            writer.Write(value);
        }
    }
}
