using System.IO;

namespace TellaDor.Services.Replay.DataTypes
{
    /// <summary>
    /// One sample of a recorder, written to and read from the replay stream.
    /// </summary>
    public abstract class ReplayBaseData
    {
        public abstract void Write(BinaryWriter writer);

        public abstract void Read(BinaryReader reader);
    }
}
