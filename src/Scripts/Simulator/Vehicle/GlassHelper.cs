using System.Collections.Generic;
using System.Linq;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.EnvironmentService.Enums;
using UnityEngine;

namespace TellaDor.Vehicles
{
    /// <summary>
    /// Drives the glass of a vehicle model: the glass materials of its skinned mesh get the amount of rain, frost and
    /// fog of the current weather and environment modifiers, and the effects camera (that renders the drops into the
    /// glass render texture) only runs while there is something on the glass. Amplify glass shaders
    /// (CustomShaders/Vehicles/Glass) and the SMK ones (SMK/Vehicles/GlassInterior) name their properties differently.
    /// </summary>
    public class GlassHelper
    {
        const string GlassShaderName = "Glass";

        static readonly string[] SmkProperties = { "_Rain", "_Frost", "_Fog", "_InteriorFog" };
        static readonly string[] AmplifyProperties = { "_RainAmount", "_FrostAmount", "_FogAmount", "_InteriorFogAmount" };
        const int Rain = 0, Frost = 1, Fog = 2, InteriorFog = 3;

        readonly List<Material> _glassMaterials;
        readonly HashSet<EnvironmentParams.TModifiers> _activeModifiers = new HashSet<EnvironmentParams.TModifiers>();

        /// <summary>
        /// Camera that renders the weather effects of the glass into its render texture.
        /// </summary>
        public Camera Camera { get; private set; }

        public GlassHelper(GameObject owner, SkinnedMeshRenderer vehicleSkinnedMesh)
        {
            Camera = owner.GetComponentInChildren<Camera>(true);
            if (ObjectUtil.IsNull(Camera))
            {
                var cameraObject = new GameObject("GlassEffectsCamera");
                cameraObject.transform.SetParent(owner.transform, false);
                Camera = cameraObject.AddComponent<Camera>();
            }
            Camera.enabled = false;

            _glassMaterials = vehicleSkinnedMesh.materials
                .Where(m => ObjectUtil.IsNotNull(m) && ObjectUtil.IsNotNull(m.shader)
                            && m.shader.name.IndexOf(GlassShaderName, System.StringComparison.OrdinalIgnoreCase) >= 0)
                .ToList();
        }

        /// <summary>
        /// A modifier (rain, ice, fog...) was enabled: it shows on the glass on top of the current weather.
        /// </summary>
        public void EnvModifierEnabled(IModifierEnvironment preset, IEnvironmentService environmentService, bool amplify)
        {
            _activeModifiers.Add(preset.ModifierType);
            Apply(environmentService.EnvironmentConfig.CurrentWeather, amplify);
        }

        /// <summary>
        /// The modifiers were disabled: the glass shows the weather alone again.
        /// </summary>
        public void EnvModifierDisabled(EnvironmentParams.TWeather currentWeather, bool amplify)
        {
            _activeModifiers.Clear();
            Apply(currentWeather, amplify);
        }

        /// <summary>
        /// The weather changed.
        /// </summary>
        public void OnWeather(EnvironmentParams.TWeather weather, IEnvironmentService environmentService, bool amplify)
        {
            Apply(weather, amplify);
        }

        /// <summary>
        /// Sets the state of the inner face of the glass.
        /// </summary>
        public void SetInteriorGlassState(GLASS_STATE glassState, bool amplify)
        {
            SetAmount(InteriorFog, glassState == GLASS_STATE.FOGGED ? 1f : 0f, amplify);
        }

        /// <summary>
        /// Clears every effect of the glass and stops the effects camera.
        /// </summary>
        public void DisabledGlass(bool amplify)
        {
            _activeModifiers.Clear();
            SetAmount(Rain, 0f, amplify);
            SetAmount(Frost, 0f, amplify);
            SetAmount(Fog, 0f, amplify);
            SetAmount(InteriorFog, 0f, amplify);
            if (ObjectUtil.IsNotNull(Camera))
            {
                Camera.enabled = false;
            }
        }

        void Apply(EnvironmentParams.TWeather weather, bool amplify)
        {
            bool rain = weather == EnvironmentParams.TWeather.RAINY || weather == EnvironmentParams.TWeather.HAIL
                        || _activeModifiers.Contains(EnvironmentParams.TModifiers.RAINY)
                        || _activeModifiers.Contains(EnvironmentParams.TModifiers.HAIL);
            bool frost = weather == EnvironmentParams.TWeather.ICY || weather == EnvironmentParams.TWeather.SNOW
                         || _activeModifiers.Contains(EnvironmentParams.TModifiers.ICY);
            bool fog = _activeModifiers.Contains(EnvironmentParams.TModifiers.FOG);

            SetAmount(Rain, rain ? 1f : 0f, amplify);
            SetAmount(Frost, frost ? 1f : 0f, amplify);
            SetAmount(Fog, fog ? 1f : 0f, amplify);
            Camera.enabled = rain || frost;
        }

        void SetAmount(int effect, float amount, bool amplify)
        {
            string property = (amplify ? AmplifyProperties : SmkProperties)[effect];
            foreach (var material in _glassMaterials)
            {
                material.SetFloat(property, amount);
            }
        }
    }
}
