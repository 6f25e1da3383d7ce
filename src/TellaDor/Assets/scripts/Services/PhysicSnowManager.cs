namespace TellaDor.Services
{
    using System;
    using TellaDor.Services.EnvironmentService;
    using UnityEngine;

    /// <summary>
    /// The snow lying on the scenery: its height (in metres) over the ground, from the thickness of the
    /// environment's deformable snow surface.
    /// </summary>
    [Serializable]
    public class PhysicSnowManager
    {
        [Tooltip("Only positions at or below this height (world y) have snow; above it (roofs, bridges...) none.")]
        [SerializeField]
        private float maxSnowAltitude = float.MaxValue;

        private IEnvironmentComponents envComponents;

        /// <summary>Starts without environment: no snow until Init(envComponents).</summary>
        public void Init()
        {
        }

        public void Init(IEnvironmentComponents envComponents)
        {
            this.envComponents = envComponents;
        }

        public float GetSnowHeight(Vector3 position)
        {
            if (envComponents == null || envComponents.DeformableSurfaceEnvironment == null || position.y > maxSnowAltitude)
            {
                return 0f;
            }

            return Thickness(envComponents.DeformableSurfaceEnvironment.ThicknessSnowDefault);
        }

        private static float Thickness(ThicknessSnowMode mode)
        {
            switch (mode)
            {
                case ThicknessSnowMode.Snow15: return 0.15f;
                case ThicknessSnowMode.Snow30: return 0.30f;
                case ThicknessSnowMode.Snow40: return 0.40f;
                default: return 0f;
            }
        }
    }
}
