using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace TellaDor.Services.Replay.DataTypes
{
    /// <summary>
    /// Positions and rotations of a fixed list of transforms. The length is written once in the recorder's
    /// default data, so every sample only holds the transforms.
    /// </summary>
    public class ReplayMultipleTransformData : ReplayBaseData
    {
        public ReplayTransformData[] Transforms { get; private set; }

        public ReplayMultipleTransformData() : this(0)
        {
        }

        public ReplayMultipleTransformData(int length)
        {
            Transforms = new ReplayTransformData[length];
            for (int i = 0; i < length; i++)
            {
                Transforms[i] = new ReplayTransformData();
            }
        }

        public ReplayMultipleTransformData(List<Transform> transforms)
        {
            Transforms = new ReplayTransformData[transforms.Count];
            for (int i = 0; i < transforms.Count; i++)
            {
                Transforms[i] = new ReplayTransformData(transforms[i]);
            }
        }

        /// <summary>
        /// All the transforms at the same position and rotation (e.g. parked out of sight).
        /// </summary>
        public ReplayMultipleTransformData(Vector3 position, Vector3 rotation, int length)
        {
            Transforms = new ReplayTransformData[length];
            for (int i = 0; i < length; i++)
            {
                Transforms[i] = new ReplayTransformData(position, rotation);
            }
        }

        public override void Write(BinaryWriter writer)
        {
            for (int i = 0; i < Transforms.Length; i++)
            {
                Transforms[i].Write(writer);
            }
        }

        public override void Read(BinaryReader reader)
        {
            for (int i = 0; i < Transforms.Length; i++)
            {
                Transforms[i].Read(reader);
            }
        }
    }
}
