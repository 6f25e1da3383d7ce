namespace TellaDor.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using TellaDor.Services.EnvironmentService;
    using UnityEngine;

    /// <summary>
    /// The grounds of the exercise's scenery: updates each ground's grip with the weather, the snow's thickness and
    /// the chains of the user vehicle.
    /// </summary>
    public class ExtendedGroundMaterialManager : MonoBehaviour
    {
        [SerializeField]
        private List<ExtendedGroundMaterial> groundMaterials = new List<ExtendedGroundMaterial>();

        [Tooltip("Grip lost for each 10 cm of snow on the grounds that take snow.")]
        [SerializeField]
        private float gripLossBySnowDecimetre = 0.1f;

        [Tooltip("Part of the grip lost to ice or snow that the chains recover.")]
        [SerializeField, Range(0f, 1f)]
        private float chainsRecovery = 0.6f;

        private WeatherGroundMaterialData.Weather weather = WeatherGroundMaterialData.Weather.Dry;
        private float intensity;
        private ThicknessSnowMode snowLevel = ThicknessSnowMode.Snow0;
        private bool chains;

        public IList<ExtendedGroundMaterial> GroundMaterials
        {
            get { return groundMaterials; }
        }

        public WeatherGroundMaterialData.Weather CurrentWeather
        {
            get { return weather; }
        }

        public PhysicMaterial[] GetExistentPhysicMaterials()
        {
            return groundMaterials.Where(gm => gm.physicMaterial != null).Select(gm => gm.physicMaterial).ToArray();
        }

        public ExtendedGroundMaterial GetExtendedGroundMaterial(string groundName)
        {
            var ground = groundMaterials.FirstOrDefault(gm => gm.name == groundName);
            if (ground == null)
            {
                ground = new ExtendedGroundMaterial { name = groundName, physicMaterial = new PhysicMaterial(groundName) };
                groundMaterials.Add(ground);
            }

            return ground;
        }

        public void UpdateWeather(WeatherGroundMaterialData.Weather newWeather, float newIntensity)
        {
            weather = newWeather;
            intensity = newIntensity;
            UpdateGrips();
        }

        public void UpdateSnowLevel(ThicknessSnowMode newSnowLevel)
        {
            snowLevel = newSnowLevel;
            UpdateGrips();
        }

        public void UpdateWeatherWithChains(bool activeChains)
        {
            chains = activeChains;
            UpdateGrips();
        }

        private void UpdateGrips()
        {
            float snowDecimetres = SnowCentimetres(snowLevel) / 10f;
            foreach (var ground in groundMaterials)
            {
                float dry = ground.weatherData.dryGrip;
                float grip = ground.weatherData.GetGrip(weather, intensity);
                if (ground.takesSnow)
                {
                    grip = Mathf.Max(0.05f, grip - gripLossBySnowDecimetre * snowDecimetres);
                }

                if (chains && grip < dry)
                {
                    grip += (dry - grip) * chainsRecovery;
                }

                ground.CurrentGrip = grip;
            }
        }

        private static float SnowCentimetres(ThicknessSnowMode mode)
        {
            switch (mode)
            {
                case ThicknessSnowMode.Snow15: return 15f;
                case ThicknessSnowMode.Snow30: return 30f;
                case ThicknessSnowMode.Snow40: return 40f;
                default: return 0f;
            }
        }
    }
}
