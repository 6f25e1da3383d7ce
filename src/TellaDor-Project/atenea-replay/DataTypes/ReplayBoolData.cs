using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    public class ReplayBoolData : ReplayBaseData
    {
        public bool Status { get; private set; }

        public ReplayBoolData()
        {
        }

        public ReplayBoolData(bool status)
        {
            Status = status;
        }

        public override void Write(BinaryWriter writer)
        {
            writer.Write(Status);
        }

        public override void Read(BinaryReader reader)
        {
            Status = reader.ReadBoolean();
        }
    }
}
