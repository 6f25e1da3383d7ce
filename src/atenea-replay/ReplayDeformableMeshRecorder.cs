using System.Collections.Generic;
using TellaDor.Services.DeformableMeshCollider;
using Zenject;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// Records the deformable meshes of the scene (the zones of the service's DeformableMeshController) for
    /// ReplayDeformableMeshPlayer: each sample holds every tile of every zone, with the heights of those modified since
    /// the previous sample (the service's TileModifiedMesh), of all of them in the first.
    /// </summary>
    public class ReplayDeformableMeshRecorder : ReplayBaseRecorder
    {
        [Inject]
        private IDeformableMeshesOperationsService _meshesService;

        private List<DeformableMeshZone> _zones;
        private readonly HashSet<KeyValuePair<int, int>> _modified = new HashSet<KeyValuePair<int, int>>();
        private int _tiles;

        public override RecorderID ID { get { return RecorderID.DEFORMABLE_MESH; } }

        public override bool ShouldAddRecorder()
        {
            var controller = GetComponent<DeformableMeshController>();
            return ObjectUtil.IsNotNull(controller) && ObjectUtil.IsNotNull(controller.DeformableMeshZones) && controller.DeformableMeshZones.Count > 0;
        }

        protected override void Init()
        {
            _zones = new List<DeformableMeshZone>(GetComponent<DeformableMeshController>().DeformableMeshZones);
            foreach (var zone in _zones)
            {
                _tiles += zone.ArrayMesh.Length;
            }
            _meshesService.TileModifiedMesh += OnTileModified;
        }

        protected override void WriteDefaultData()
        {
        }

        protected override void DoRecord()
        {
            var data = new ReplayMultipleDeformableMeshData(_tiles);
            int i = 0;
            foreach (var zone in _zones)
            {
                for (int tile = 0; tile < zone.ArrayMesh.Length; tile++, i++)
                {
                    var datum = data.Tiles[i];
                    datum.ZoneId = zone.Id;
                    datum.TileIndex = tile;
                    datum.Dirty = FirstFrame || _modified.Contains(new KeyValuePair<int, int>(zone.Id, tile));
                    if (datum.Dirty)
                    {
                        datum.HeightsArray = Heights(zone.ArrayMesh[tile]);
                    }
                }
            }
            _modified.Clear();
            Writer.Write((short)_tiles);
            data.Write(Writer);
        }

        protected override bool HasToRecord()
        {
            return _modified.Count > 0;
        }

        protected override void Dispose()
        {
            _meshesService.TileModifiedMesh -= OnTileModified;
            _zones.Clear();
            base.Dispose();
        }

        private void OnTileModified(object sender, DeformableMeshesOperationsService.TileModifiedEventArgs e)
        {
            _modified.Add(new KeyValuePair<int, int>(e.Zoneid, e.TileIndex));
        }

        private static float[] Heights(MeshController tile)
        {
            var heights = new float[tile.vertices.Length];
            for (int v = 0; v < heights.Length; v++)
            {
                heights[v] = tile.vertices[v].y;
            }
            return heights;
        }
    }
}
