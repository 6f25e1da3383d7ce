// Stand-in for UNET's NetworkReader: reads back what a NetworkWriter wrote, in the same order.
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class NetworkReader
    {
        readonly MemoryStream stream;
        readonly BinaryReader reader;

        public NetworkReader() : this(new byte[0])
        {
        }

        public NetworkReader(byte[] buffer)
        {
            stream = new MemoryStream(buffer ?? new byte[0], false);
            reader = new BinaryReader(stream, new UTF8Encoding(false));
        }

        public NetworkReader(NetworkWriter writer) : this(writer.ToArray())
        {
        }

        public uint Position => (uint)stream.Position;

        public int Length => (int)stream.Length;

        public void SeekZero() => stream.Position = 0;

        public char ReadChar() => (char)reader.ReadUInt16();
        public byte ReadByte() => reader.ReadByte();
        public sbyte ReadSByte() => reader.ReadSByte();
        public short ReadInt16() => reader.ReadInt16();
        public ushort ReadUInt16() => reader.ReadUInt16();
        public int ReadInt32() => reader.ReadInt32();
        public uint ReadUInt32() => reader.ReadUInt32();
        public long ReadInt64() => reader.ReadInt64();
        public ulong ReadUInt64() => reader.ReadUInt64();
        public float ReadSingle() => reader.ReadSingle();
        public double ReadDouble() => reader.ReadDouble();
        public decimal ReadDecimal() => reader.ReadDecimal();
        public bool ReadBoolean() => reader.ReadBoolean();

        public string ReadString()
        {
            ushort count = reader.ReadUInt16();
            if (count == 0)
            {
                return string.Empty;
            }

            return Encoding.UTF8.GetString(ReadBytes(count));
        }

        public byte[] ReadBytes(int count)
        {
            if (count < 0)
            {
                throw new IndexOutOfRangeException("NetworkReader ReadBytes " + count);
            }

            var bytes = reader.ReadBytes(count);
            if (bytes.Length != count)
            {
                throw new EndOfStreamException("NetworkReader: the message is shorter than what is read from it");
            }

            return bytes;
        }

        public byte[] ReadBytesAndSize()
        {
            ushort count = reader.ReadUInt16();
            return count == 0 ? new byte[0] : ReadBytes(count);
        }

        public Vector2 ReadVector2() => new Vector2(ReadSingle(), ReadSingle());
        public Vector3 ReadVector3() => new Vector3(ReadSingle(), ReadSingle(), ReadSingle());
        public Vector4 ReadVector4() => new Vector4(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
        public Quaternion ReadQuaternion() => new Quaternion(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
        public Color ReadColor() => new Color(ReadSingle(), ReadSingle(), ReadSingle(), ReadSingle());
        public NetworkInstanceId ReadNetworkId() => new NetworkInstanceId(ReadUInt32());
        public NetworkSceneId ReadSceneId() => new NetworkSceneId(ReadUInt32());
        public NetworkHash128 ReadNetworkHash128() => NetworkHash128.Parse(ReadString());

        public TMsg ReadMessage<TMsg>() where TMsg : MessageBase, new()
        {
            var msg = new TMsg();
            msg.Deserialize(this);
            return msg;
        }
    }
}
