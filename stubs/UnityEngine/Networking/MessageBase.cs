// Stand-in for UNET's MessageBase: the base of network messages. A message writes itself to a NetworkWriter and
// reads itself back from a NetworkReader. Unity generates Serialize/Deserialize for the public fields of a message
// class; here the default ones do the same by reflection (public instance fields, base class first, in declaration
// order). A message that overrides them writes and reads what it chooses.
namespace UnityEngine.Networking
{
    public abstract class MessageBase
    {
        public virtual void Deserialize(NetworkReader reader)
        {
            FieldSerializer.ReadFields(reader, this);
        }

        public virtual void Serialize(NetworkWriter writer)
        {
            FieldSerializer.WriteFields(writer, this);
        }
    }
}
