using System.Collections.Generic;
using minimap;
using TellaDor.HUD;
using UnityEngine;
using VehicleDynamics;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// The minimap of the exercise: a camera high over the scenery looking down (LogicMinimap, north up, seeing the
    /// scenery's radius), an icon that follows the trainee's vehicle and turns with it, and a fixed icon for each point
    /// of interest of the scenery (PointOfInterestDescriptor). The icons (MinimapItem, from itemPrefab) are drawn on the
    /// root panel of the HUD's minimap panel (the map's UI root, whose size they read) once it gives its configuration
    /// (SetMinimapConfig).
    /// </summary>
    public class MiniMapService : MonoService, IMiniMapService
    {
        [SerializeField]
        private LogicMinimap miniMap;

        [SerializeField]
        private MinimapItem itemPrefab;

        [Inject]
        private IVehicleService _vehicleService;

        [Inject]
        private IGlobalSceneryService _globalSceneryService;

        [Inject]
        private DiContainer _container;

        private readonly List<MinimapItem> _items = new List<MinimapItem>();
        private readonly List<MinimapItem> _itemsToDraw = new List<MinimapItem>();
        private RectTransform _uiRoot;

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public LogicMinimap MiniMap
        {
            get { return miniMap; }
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            if (CheckInstance())
            {
                OnServiceFailed?.Invoke(this, ServicesErrors.DUPLICATED_SERVICE, ServicesSeverity.ERROR, string.Format(SERVICE_INITIALIZED_TWICE_ERRMSG, ServiceName));
                return;
            }

            LookOverScenery(_globalSceneryService.SceneryData);
            foreach (PointOfInterestDescriptor pointOfInterest in FindObjectsOfType<PointOfInterestDescriptor>())
            {
                MinimapItem item = AddItem(pointOfInterest.transform);
                item.IsStatic = true;
                if (pointOfInterest.ItemInfo != null)
                {
                    item.Icon = pointOfInterest.ItemInfo.Icon;
                    item.IconColor = pointOfInterest.ItemInfo.Color;
                    item.IconSize = pointOfInterest.ItemInfo.Size;
                }
            }

            _vehicleService.SubscribeVehicleReady(OnVehicleReady);

            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void FinalizeInScene()
        {
            foreach (MinimapItem item in _items)
            {
                Destroy(item.gameObject);
            }

            _items.Clear();
            _itemsToDraw.Clear();
            _uiRoot = null;
            IsServiceReady = false;
        }

        public void OnExerciseEndInScene()
        {
        }

        /// <summary>
        /// The HUD's minimap panel: its root panel is where the icons are drawn.
        /// </summary>
        public void SetMinimapConfig(IHComponentDescriptor descriptor)
        {
            _uiRoot = ((HDES_IG_MinimapPanel)descriptor).RootPanel.GetComponent<RectTransform>();
            DrawItems();
        }

        public void EnableMiniMap(bool enabled)
        {
            miniMap.MinimapCamera.enabled = enabled;
            if (_uiRoot != null)
            {
                _uiRoot.gameObject.SetActive(enabled);
            }
        }

        private void OnVehicleReady()
        {
            AddItem(_vehicleService.MainVehicle.Transform);
        }

        private MinimapItem AddItem(Transform target)
        {
            MinimapItem item = _container.InstantiatePrefabForComponent<MinimapItem>(itemPrefab);
            item.Target = target;
            _items.Add(item);
            _itemsToDraw.Add(item);
            DrawItems();
            return item;
        }

        private void DrawItems()
        {
            if (_uiRoot == null)
            {
                return;
            }

            foreach (MinimapItem item in _itemsToDraw)
            {
                item.Create(_uiRoot);
            }

            _itemsToDraw.Clear();
        }

        /// <summary>
        /// Puts the camera over the scenery's centre, looking down with north up, high enough to see its radius on a
        /// square map.
        /// </summary>
        private void LookOverScenery(SceneryData sceneryData)
        {
            Camera camera = miniMap.MinimapCamera;
            float radius = sceneryData.SceneryRadius;
            float height = radius / Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
            camera.transform.SetPositionAndRotation(new Vector3(0f, height, 0f), Quaternion.Euler(90f, 0f, 0f));
            camera.farClipPlane = height + radius;
            camera.aspect = 1f;
        }
    }
}
