// Stand-in for UNET's NetworkWriter: writes a message payload (little-endian numbers, strings as a ushort UTF-8
// length and the bytes, byte arrays with their size, Unity vectors as their floats).
using System;
using System.IO;
using System.Text;

namespace UnityEngine.Networking
{
    public class NetworkWriter
    {
        readonly MemoryStream stream;
        readonly BinaryWriter writer;

        public NetworkWriter()
        {
            stream = new MemoryStream();
            writer = new BinaryWriter(stream, new UTF8Encoding(false));
        }

        public NetworkWriter(byte[] buffer) : this()
        {
            writer.Write(buffer);
        }

        public short Position => (short)stream.Position;

        public byte[] ToArray()
        {
            writer.Flush();
            return stream.ToArray();
        }

        public byte[] AsArray() => ToArray();

        public void SeekZero()
        {
            writer.Flush();
            stream.Position = 0;
        }

        public void Write(char value) => writer.Write((ushort)value);
        public void Write(byte value) => writer.Write(value);
        public void Write(sbyte value) => writer.Write(value);
        public void Write(short value) => writer.Write(value);
        public void Write(ushort value) => writer.Write(value);
        public void Write(int value) => writer.Write(value);
        public void Write(uint value) => writer.Write(value);
        public void Write(long value) => writer.Write(value);
        public void Write(ulong value) => writer.Write(value);
        public void Write(float value) => writer.Write(value);
        public void Write(double value) => writer.Write(value);
        public void Write(decimal value) => writer.Write(value);
        public void Write(bool value) => writer.Write(value);

        public void Write(string value)
        {
            if (value == null)
            {
                writer.Write((ushort)0);
                return;
            }

            var bytes = Encoding.UTF8.GetBytes(value);
            if (bytes.Length >= NetworkMessage.MaxMessageSize)
            {
                throw new IndexOutOfRangeException("Serialize(string) too long: " + bytes.Length);
            }

            writer.Write((ushort)bytes.Length);
            writer.Write(bytes);
        }

        public void Write(byte[] buffer, int count)
        {
            writer.Write(buffer, 0, count);
        }

        public void WriteBytesAndSize(byte[] buffer, int count)
        {
            if (buffer == null || count == 0)
            {
                writer.Write((ushort)0);
                return;
            }

            writer.Write((ushort)count);
            writer.Write(buffer, 0, count);
        }

        public void WriteBytesFull(byte[] buffer)
        {
            WriteBytesAndSize(buffer, buffer == null ? 0 : buffer.Length);
        }

        public void Write(Vector2 value) { Write(value.x); Write(value.y); }
        public void Write(Vector3 value) { Write(value.x); Write(value.y); Write(value.z); }
        public void Write(Vector4 value) { Write(value.x); Write(value.y); Write(value.z); Write(value.w); }
        public void Write(Quaternion value) { Write(value.x); Write(value.y); Write(value.z); Write(value.w); }
        public void Write(Color value) { Write(value.r); Write(value.g); Write(value.b); Write(value.a); }
        public void Write(NetworkInstanceId value) => Write(value.Value);
        public void Write(NetworkSceneId value) => Write(value.Value);
        public void Write(NetworkHash128 value) => Write(value.ToString());

        public void Write(MessageBase msg)
        {
            msg.Serialize(this);
        }
    }
}
