/*
 * Sets up and drives a vehicle's windshield glass effects. Init takes the vehicle model and finds
 * its main skinned mesh. It then detects which glass shader family the materials use, keeping the
 * result in static state shared by all instances. Next it builds a GlassHelper whose camera
 * renders into the model's first glass render texture, and it subscribes to environment modifier
 * and weather events. Each handler passes the environment state and the detected shader flag to
 * GlassHelper. Dispose unsubscribes, turns the glass off, releases the child camera's render
 * texture and drops the helper, so Init must run again before further use.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Core.Util;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.EnvironmentService.Enums;
using UnityEngine;
using Zenject;
using static ObjectUtil;
using EnvironmentParams = TellaDor.Services.EnvironmentService.EnvironmentParams;

namespace TellaDor.Vehicles
{
    public class WindshieldManager : MonoBehaviour, IWindshield
    {
        /// <summary>
        /// Patterns matched against shader names, ignoring case; a match on either one picks the
        /// shader family.
        /// </summary>
        private const string regularExpression = "SMK/Vehicles/GlassInterior";
        private const string regularExpressionAmp = "CustomShaders/Vehicles/Glass";
        GameObject model;

        IEnvironmentService _environmentService;

        GlassHelper glassHelper;
        SkinnedMeshRenderer vehicleSkinnedMesh;

        /// <summary>
        /// Static, so the first vehicle that matches decides the flag for every later
        /// WindshieldManager.
        /// </summary>
        static bool _enabledAmplify;
        static bool _initialized;
        public static bool EnabledAmplify => _enabledAmplify;

        [Inject]
        private void Inject(IEnvironmentService environmentService, IOrchestrator orchestor)
        {
            _environmentService = environmentService;
        }

        public void Init(GameObject model)
        {
            this.model = model;

            // Requires a VehicleMeshDescriptor on the model root; its main skinned mesh feeds both
            // the shader detection and the helper.
            vehicleSkinnedMesh = model.GetComponent<VehicleMeshDescriptor>().mainSkinnedMesh;

            // Called for its effect of setting EnabledAmplify before the helper and the event
            // handlers read it.
            GetGlassMaterial(vehicleSkinnedMesh);
            glassHelper = new GlassHelper(gameObject,vehicleSkinnedMesh);

            // Needs glassHelper's camera, so it must come after the helper is constructed.
            SelectEffectsTexture();

            _environmentService.OnModifierEnabled += OnEnvironmentEnabled;
            _environmentService.OnModifierDisabled += OnEnvironmentDisabled;
            _environmentService.OnWeather += OnWeather;
            // If the environment was ready before subscribing, the current weather is applied now
            // instead of waiting for the next change.
            if (_environmentService.IsServiceReady) OnWeather(_environmentService.EnvironmentConfig.CurrentWeather);
        }

        private void OnEnvironmentEnabled(IModifierEnvironment preset)
        {
            glassHelper.EnvModifierEnabled(preset, _environmentService, EnabledAmplify);
        }

        private void OnWeather(EnvironmentParams.TWeather value)
        {
            glassHelper.OnWeather(value, _environmentService, EnabledAmplify);
        }

        private void OnEnvironmentDisabled(IModifierEnvironment environmentmodifier)
        {
            // The modifier argument is not passed on; the glass goes back to the current weather.
            glassHelper.EnvModifierDisabled(_environmentService.EnvironmentConfig.CurrentWeather, EnabledAmplify);
        }

        void SelectEffectsTexture()
        {
            // Takes the first texture in the model's GlassDescriptor list; Enumerable.First throws
            // when that list is empty.
            var lastRenderTexture = model.GetComponent<GlassDescriptor>().GlassRenderTextures.First();
            glassHelper.Camera.targetTexture = lastRenderTexture;
        }

        public void Dispose()
        {
            _environmentService.OnModifierEnabled -= OnEnvironmentEnabled;
            _environmentService.OnModifierDisabled -= OnEnvironmentDisabled;

            _environmentService.OnWeather -= OnWeather;

            glassHelper.DisabledGlass(EnabledAmplify);

            // The camera is looked up as the first active Camera on this object or its children,
            // not through glassHelper.
            var oldCamera = GetComponentInChildren<Camera>();
            if(oldCamera && oldCamera.targetTexture)
            {
                // Release frees the render texture's GPU memory, and clearing targetTexture makes
                // the camera render to the screen again.
                oldCamera.targetTexture.Release();
                oldCamera.targetTexture = null;
            }

            glassHelper = null;
        }

        public void SetInteriorGlassState(GLASS_STATE glassState)
        {
            glassHelper.SetInteriorGlassState(glassState, EnabledAmplify);
        }

        public static bool GetGlassMaterial(SkinnedMeshRenderer meshRenderer)
        {
            // After one successful detection, every call returns true at once without looking at
            // the materials.
            if (_initialized)
                return _initialized;
            try
            {
                var r = new Regex(regularExpression, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
                var rAmp = new Regex(regularExpressionAmp, RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

                // Materials are checked in order and the first one matching either pattern
                // decides; within a material, the interior pattern is tested first.
                foreach (var mat in meshRenderer.sharedMaterials)
                {
                    if (ObjectUtil.IsNull(mat))
                    {
                        // Null slots are logged and skipped, and the scan continues.
                        Debug.LogError("Hay materiales nulos en " + meshRenderer.name);
                        continue;
                    }
                    // Match looks anywhere in the shader name, so a name that only contains the
                    // pattern also counts.
                    var m = r.Match(mat.shader.name);
                    var mAmp = rAmp.Match(mat.shader.name);
                    if (m.Success)
                    {
                        _initialized = true;
                        _enabledAmplify = false;
                        return _initialized;
                    }

                    if (mAmp.Success)
                    {
                        _initialized = true;
                        _enabledAmplify = true;
                        return _initialized;
                    }
                }
                // With no match the static state is left untouched, so the next call scans again
                // and EnabledAmplify keeps its earlier value.
                return false;
            }
            catch (Exception ex)
            {
                // Logged with the renderer as context, then rethrown with the original stack.
                Debug.LogException(ex, meshRenderer);
                throw;
            }
        }
    }
}
