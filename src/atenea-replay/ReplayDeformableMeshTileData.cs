using System.IO;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Heights of one tile (MeshController) of a DeformableMeshZone in a replay sample. Only dirty tiles
    /// (modified since the previous sample) carry their heights.
    /// </summary>
    public class ReplayDeformableMeshTileData
    {
        public int ZoneId;
        public int TileIndex;
        public bool Dirty;
        public float[] HeightsArray;

        public void Write(BinaryWriter writer)
        {
            writer.Write(ZoneId);
            writer.Write(TileIndex);
            writer.Write(Dirty);
            if (!Dirty)
                return;

            int count = HeightsArray == null ? 0 : HeightsArray.Length;
            writer.Write(count);
            for (int i = 0; i < count; i++)
            {
                writer.Write(HeightsArray[i]);
            }
        }

        public void Read(BinaryReader reader)
        {
            ZoneId = reader.ReadInt32();
            TileIndex = reader.ReadInt32();
            Dirty = reader.ReadBoolean();
            if (!Dirty)
            {
                HeightsArray = null;
                return;
            }

            int count = reader.ReadInt32();
            HeightsArray = new float[count];
            for (int i = 0; i < count; i++)
            {
                HeightsArray[i] = reader.ReadSingle();
            }
        }

        public bool SameAs(ReplayDeformableMeshTileData other)
        {
            if (other == null || ZoneId != other.ZoneId || TileIndex != other.TileIndex || Dirty != other.Dirty)
                return false;
            if (HeightsArray == other.HeightsArray)
                return true;
            if (HeightsArray == null || other.HeightsArray == null || HeightsArray.Length != other.HeightsArray.Length)
                return false;
            for (int i = 0; i < HeightsArray.Length; i++)
            {
                if (HeightsArray[i] != other.HeightsArray[i])
                    return false;
            }
            return true;
        }
    }
}
