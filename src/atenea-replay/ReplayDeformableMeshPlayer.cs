/*
 * Replays terrain deformation. InitPlayer finds every DeformableMeshZone in the scene, and
 * LoadData reads each frame's tile list. Play applies the dirty tiles' height arrays to the
 * matching zone's mesh tile.
 */
using System.IO;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    public class ReplayDeformableMeshPlayer : ReplayBasePlayer<ReplayMultipleDeformableMeshData>
    {
        System.Collections.Generic.List<DeformableMeshZone> deformableMeshZones;

        int length;
        ReplayMultipleDeformableMeshData _lastData;
        public override void InitPlayer()
        {
            deformableMeshZones = Object.FindObjectsOfType<DeformableMeshZone>().ToList();
            _lastData = new ReplayMultipleDeformableMeshData();
        }

        public override void Play(int index)
        {
            ReplayMultipleDeformableMeshData currentData = RecordData.Get(index);
            // _lastData starts as an empty instance, so the first frame is compared with it. A
            // frame equal to the one last applied is skipped.
            if (currentData.Equals(_lastData)) return;

            _lastData = currentData;

            foreach (var deformableMeshsData in currentData.Tiles)
            {
                if (!deformableMeshsData.Dirty)
                    continue;
                
                // Zones are matched by Id; a tile whose zone is not in the scene is skipped.
                DeformableMeshZone zone = deformableMeshZones.FirstOrDefault(dmz => dmz.Id == deformableMeshsData.ZoneId);
                if (!ObjectUtil.IsNull(zone))
                    zone.ArrayMesh[deformableMeshsData.TileIndex].UpdateMeshByVertexArray(deformableMeshsData.HeightsArray);
            }

        }

        public override void LoadDefaultData(BinaryReader reader)
        {
        }

        public override void LoadData(BinaryReader reader, int lastIndex)
        {
            LoadDefaultData(reader);
            for (var i = reader.ReadInt32(); i != -1; i = reader.ReadInt32())
            {
                // Unlike the transform players, the tile count is read per frame, right after the
                // index, because each frame holds its own number of tiles.
                length = reader.ReadInt16();
                var datum = new ReplayMultipleDeformableMeshData(length);
                datum.Read(reader);
                RecordData.Add(i, datum);
            }
            RecordData.FinishTimeline(lastIndex);
        }

        protected override void DoDestroy()
        {
            base.DoDestroy();

            deformableMeshZones?.Clear();

            deformableMeshZones = null;
        }
    }
}
