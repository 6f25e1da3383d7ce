using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    /// <summary>
    /// World position and euler rotation of a transform.
    /// </summary>
    public class ReplayTransformData : ReplayBaseData
    {
        public Vector3 Position { get; private set; }

        public Vector3 Rotation { get; private set; }

        public ReplayTransformData()
        {
        }

        public ReplayTransformData(Transform transform) : this(transform.position, transform.eulerAngles)
        {
        }

        public ReplayTransformData(Vector3 position, Vector3 rotation)
        {
            Position = position;
            Rotation = rotation;
        }

        public override void Write(BinaryWriter writer)
        {
            WriteVector(writer, Position);
            WriteVector(writer, Rotation);
        }

        public override void Read(BinaryReader reader)
        {
            Position = ReadVector(reader);
            Rotation = ReadVector(reader);
        }

        private static void WriteVector(BinaryWriter writer, Vector3 vector)
        {
            writer.Write(vector.x);
            writer.Write(vector.y);
            writer.Write(vector.z);
        }

        private static Vector3 ReadVector(BinaryReader reader)
        {
            var x = reader.ReadSingle();
            var y = reader.ReadSingle();
            var z = reader.ReadSingle();
            return new Vector3(x, y, z);
        }
    }
}
