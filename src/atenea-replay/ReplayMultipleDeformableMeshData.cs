using System.IO;
using TellaDor.Services.Replay.DataTypes;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// One replay sample of the deformable meshes: a list of tiles. The number of tiles is written (as an Int16)
    /// before every sample by the recorder, so the player builds the sample with that length before reading it.
    /// </summary>
    public class ReplayMultipleDeformableMeshData : ReplayBaseData
    {
        public ReplayDeformableMeshTileData[] Tiles { get; private set; }

        public ReplayMultipleDeformableMeshData() : this(0)
        {
        }

        public ReplayMultipleDeformableMeshData(int length)
        {
            Tiles = new ReplayDeformableMeshTileData[length];
            for (int i = 0; i < length; i++)
            {
                Tiles[i] = new ReplayDeformableMeshTileData();
            }
        }

        public override void Write(BinaryWriter writer)
        {
            for (int i = 0; i < Tiles.Length; i++)
            {
                Tiles[i].Write(writer);
            }
        }

        public override void Read(BinaryReader reader)
        {
            for (int i = 0; i < Tiles.Length; i++)
            {
                Tiles[i].Read(reader);
            }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            ReplayMultipleDeformableMeshData other = obj as ReplayMultipleDeformableMeshData;
            if (other == null || other.Tiles.Length != Tiles.Length)
                return false;
            for (int i = 0; i < Tiles.Length; i++)
            {
                if (!Tiles[i].SameAs(other.Tiles[i]))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            int hash = Tiles.Length;
            for (int i = 0; i < Tiles.Length; i++)
            {
                hash = hash * 31 + Tiles[i].ZoneId * 397 + Tiles[i].TileIndex;
            }
            return hash;
        }
    }
}
