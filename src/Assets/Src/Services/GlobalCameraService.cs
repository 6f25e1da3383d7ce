/*
 * Loads the screen layout for VR or non-VR mode, activates physical displays when the layout spans
 * several of them, and then answers layout queries for cameras and canvases. GlobalInitialization
 * must run first, because every other method reads screensConfiguration, which is null until then.
 * Cameras are pooled per display index in separate HUD and game pools; each is created as a child
 * of this object and re-enabled on reuse. Position lookups use LINQ First, so asking for a screen
 * position that is not in the layout throws InvalidOperationException.
 */
using MovementEffects;
using TellaDor.Configuration;
using TellaDor.Services.VR;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.XR;
using Zenject;

namespace TellaDor.Services
{
    public class GlobalCameraService : MonoBehaviour, IGlobalCameraService
    {

        [Inject]
        IConfiguration configuration;

        [Inject]
        IGlobalVRService vrService;

        public string ServiceName { get { return this.GetType().ToString(); } }
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        private ScreensConfiguration screensConfiguration;

        public void GlobalInitialization()
        {
            // The Resources path comes from the product model, using the VR layout when the VR
            // service reports VR.
            screensConfiguration = Resources.Load<ScreensConfiguration>(vrService.IsVR() ?  configuration.ProductModel.ScreenConfigurationsVR : configuration.ProductModel.ScreenConfigurations);
            if (IsMultiDisplay())
            {
                ActivateScreens();
            }
            FinishInitialization();
        }

        private void ActivateScreens()
        {
            Display[] _displayList = Display.displays;
            // Iterates over connected displays rather than configured screens. Screens whose
            // displayIndex is beyond the connected count are skipped, and displays with no screen
            // entry stay inactive.
            for (int i = 0; i < _displayList.Length; i++)
            {
                List<ScreenConfiguration> screenConfigurations = screensConfiguration.screens.Where(cfg => cfg.displayIndex == i).ToList();
                if (screenConfigurations.Count > 0)
                {
                    // Uses the first screen entry for this display; the last argument to
                    // Display.Activate is the refresh rate, fixed at 50.
                    _displayList[i].Activate((int)screenConfigurations[0].resolution.x, (int)screenConfigurations[0].resolution.y, 50);
                }
            }
        }

        private void FinishInitialization()
        {
            IsServiceReady = true;
            if (ObjectUtil.IsNotNull(OnServiceReady))
            {
                OnServiceReady(this);
            }
        }


        /// <summary>
        /// Camera pools keyed by display index; GetCamera sends HUD requests to hudCameras and
        /// every other type to gameCameras.
        /// </summary>
        private Dictionary<int, Camera> hudCameras = new Dictionary<int, Camera>();
        private Dictionary<int, Camera> gameCameras = new Dictionary<int, Camera>();

        public Camera GetCamera(int index, MDCameraType type)
        {
            return type == MDCameraType.HUD ? GetCamera(index, type, ref hudCameras) : GetCamera(index, type, ref gameCameras);
        }

        private Camera GetCamera(int index, MDCameraType type, ref Dictionary<int, Camera> pool)
        {
            if (pool.ContainsKey(index))
            {
                Camera _cam = pool[index];
                _cam.enabled = true;
                return _cam;
            }

            // A new camera is named after its index and type, parented under this service and
            // aimed at display index. It is stored so the next request for the same index reuses
            // it.
            GameObject _camGO = new GameObject(string.Format("Camera_{0}_{1}", index, type)) { transform = { parent = transform } };
            Camera _result = _camGO.AddComponent<Camera>();
            _result.targetDisplay = index;
            pool[index] = _result;
            return _result;
        }

        public void SetDisplay(Camera camera, ScreenConfiguration.ScreenPosition position)
        {
            camera.targetDisplay = screensConfiguration.screens.First(cfg => cfg.screenPosition == position).displayIndex;
            // Only the Eyes position renders stereo to both eyes; every other position renders
            // mono.
            camera.stereoTargetEye = position == ScreenConfiguration.ScreenPosition.Eyes ? StereoTargetEyeMask.Both : StereoTargetEyeMask.None;
        }

        public void SetDisplay (Canvas canvas, ScreenConfiguration.ScreenPosition position)
        {
            canvas.targetDisplay = screensConfiguration.screens.First(cfg => cfg.screenPosition == position).displayIndex;
        }

        public void SetViewportRect(Camera camera, ScreenConfiguration.ScreenPosition position, bool isEffectCamera = false)
        {

            if (IsMultiDisplay() || isEffectCamera)
            {
                camera.rect = new Rect(0, 0, 1, 1);
            }
            else
            {
                // On one shared display, each screen gets an equal horizontal slice in list order:
                // with three screens, the second one gets x = 1/3 and width 1/3. Multi-display and
                // effect cameras keep the full viewport.
                float size = 1f / screensConfiguration.screens.Count;
                int index = screensConfiguration.screens.IndexOf(screensConfiguration.screens.First(scr => scr.screenPosition == position));
                camera.rect = new Rect(size * index, 0, size, 1);
            }

        }

        public float Width(ScreenConfiguration.ScreenPosition position)
        {
            return screensConfiguration.screens.First(scr => scr.screenPosition == position).resolution.x;
        }

        public float Height(ScreenConfiguration.ScreenPosition position)
        {
            return screensConfiguration.screens.First(scr => scr.screenPosition == position).resolution.y;
        }

        public float FullWidth(List<ScreenConfiguration.ScreenPosition> positions)
        {
            // Widths are summed and heights maxed, as for screens placed side by side: 1920x1080
            // plus 1280x1024 gives 3200 wide and 1080 high. An empty match gives a width of 0 but
            // makes Max throw.
            return screensConfiguration.screens.Where(c => positions.Contains(c.screenPosition)).Sum(c => c.resolution.x);
        }

        public float FullHeight(List<ScreenConfiguration.ScreenPosition> positions)
        {
            return screensConfiguration.screens.Where(c => positions.Contains(c.screenPosition)).Max(c => c.resolution.y);
        }

        #region Auxiliary Methods

        public bool IsMultiDisplay()
        {
            // True when any screen uses a display other than 0, and also when the layout has zero
            // or one screen. It is false only for two or more screens all on display 0, which is
            // the split-viewport case in SetViewportRect.
            return !screensConfiguration.screens.TrueForAll(scr => scr.displayIndex == 0) || screensConfiguration.screens.Count <= 1;
        }

        public ScreensConfiguration GetScreensConfig()
        {
            // Null until GlobalInitialization has loaded the layout.
            return screensConfiguration;
        }
        #endregion


    }
}
