// Stand-in for Vegetation Studio Pro's VegetationSystemPro: one vegetation system (cells of instanced trees,
// plants and grass drawn around the cameras). Nothing is drawn here; it keeps its settings, cameras and
// which cells were spawned.
using System.Collections.Generic;
using UnityEngine;

namespace AwesomeTechnologies.VegetationSystem
{
    public class VegetationSystemPro : MonoBehaviour
    {
        public VegetationSettings VegetationSettings = new VegetationSettings();
        public EnvironmentSettings EnvironmentSettings = new EnvironmentSettings();
        public List<VegetationCell> VegetationCellList = new List<VegetationCell>();
        public List<Camera> VegetationStudioCameraList = new List<Camera>();
        public Light SunDirectionalLight;

        public void AddCamera(Camera camera, bool noFrustumCulling, bool renderDirectToCamera, bool renderBillboardsOnly)
        {
            if (camera != null && !VegetationStudioCameraList.Contains(camera)) VegetationStudioCameraList.Add(camera);
        }

        public void SpawnVegetationCell(VegetationCell cell)
        {
            if (cell != null) cell.Spawned = true;
        }

        /// <summary>Applies the environment settings (snow) to the vegetation materials; no materials here.</summary>
        public void RefreshMaterials()
        {
        }
    }
}
