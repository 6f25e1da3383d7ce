using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    /// <summary>
    /// World pose of an object that can be out of the scene for a while (a traffic car parked by its spawner), and
    /// whether it is in it.
    /// </summary>
    public class ReplayActiveTransformData : ReplayTransformData
    {
        public bool Active { get; private set; }

        public ReplayActiveTransformData()
        {
        }

        public ReplayActiveTransformData(Transform transform) : base(transform)
        {
            Active = transform.gameObject.activeInHierarchy;
        }

        public override void Write(BinaryWriter writer)
        {
            base.Write(writer);
            writer.Write(Active);
        }

        public override void Read(BinaryReader reader)
        {
            base.Read(reader);
            Active = reader.ReadBoolean();
        }
    }
}
