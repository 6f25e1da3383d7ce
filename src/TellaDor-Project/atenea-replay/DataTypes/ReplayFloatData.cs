using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayFloatData : ReplayBaseData
    {
        public float Value { get; private set; }

        public ReplayFloatData()
        {
        }

        public ReplayFloatData(float value)
        {
            Value = value;
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(Value);
        }

        public override void Read(BinaryReader reader)
        {
            Value = reader.ReadSingle();
        }
    }
}
