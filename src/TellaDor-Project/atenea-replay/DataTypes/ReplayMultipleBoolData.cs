using System.IO;
using System.Linq;

namespace TellaDor.Services.Replay.DataTypes
{
    /// <summary>
    /// A set of on/off states recorded together (e.g. every light of a vehicle), written as their count and values.
    /// </summary>
    public class ReplayMultipleBoolData : ReplayBaseData
    {
        public bool[] Values { get; private set; }

        public ReplayMultipleBoolData()
        {
            Values = new bool[0];
        }

        public ReplayMultipleBoolData(bool[] values)
        {
            Values = values;
        }

        public bool SameAs(ReplayMultipleBoolData other)
        {
            return ObjectUtil.IsNotNull(other) && Values.SequenceEqual(other.Values);
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write((short)Values.Length);
            foreach (var value in Values)
            {
                writer.Write(value);
            }
        }

        public override void Read(BinaryReader reader)
        {
            Values = new bool[reader.ReadInt16()];
            for (int i = 0; i < Values.Length; i++)
            {
                Values[i] = reader.ReadBoolean();
            }
        }
    }
}
