// Stand-in for Vegetation Studio Pro's VegetationStudioManager: the scene singleton that knows the vegetation
// systems and the cameras they render for. None is in a scene built here unless the host adds one; it keeps
// the systems, cameras and sun light it is given.
using System.Collections.Generic;
using AwesomeTechnologies.VegetationSystem;
using UnityEngine;

namespace AwesomeTechnologies.VegetationStudio
{
    public class VegetationStudioManager : MonoBehaviour
    {
        private static VegetationStudioManager instance;

        public static VegetationStudioManager Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<VegetationStudioManager>();
                return instance;
            }
        }

        public List<VegetationSystemPro> VegetationSystemList = new List<VegetationSystemPro>();

        public static Light SunDirectionalLight { get; private set; }

        public static void SetSunDirectionalLight(Light light)
        {
            SunDirectionalLight = light;
            if (Instance == null) return;
            foreach (var system in Instance.VegetationSystemList) system.SunDirectionalLight = light;
        }

        /// <summary>Makes every vegetation system render for the camera too.</summary>
        public static void AddCamera(Camera camera, bool noFrustumCulling = false, bool renderDirectToCamera = false, bool renderBillboardsOnly = false)
        {
            if (Instance == null || camera == null) return;
            foreach (var system in Instance.VegetationSystemList) system.AddCamera(camera, noFrustumCulling, renderDirectToCamera, renderBillboardsOnly);
        }

        protected virtual void Awake()
        {
            if (instance == null) instance = this;
        }

        protected virtual void OnDestroy()
        {
            if (instance == this) instance = null;
        }
    }
}
