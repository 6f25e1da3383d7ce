using System.Reflection;
using System.Text.Json;
using TellaDor.HUD;
using TellaDor.Services.Statistics;
using TellaDor.Services.Telemetry;
using UnityEngine;
using VehicleDatabase.DataModel;

namespace VehicleDatabase
{
    /// <summary>
    /// Static info of a vehicle of the database: its record and the assets it brings (HUD data, HUD configuration
    /// parameters, telemetry and statistics filters, camera data and settings, sounds), made from the data the database holds for it. The menu asks
    /// it which options the vehicle has; the vehicle service hands it out as StaticInfo.
    /// </summary>
    public class UserVehicleHelper
    {
        public const string HUD_DATA = "hudData";
        public const string HUD_CONFIGURATION_PARAMETERS = "hudConfigurationParameters";
        public const string TELEMETRY_TO_BABEL = "telemetryToBabel";
        public const string TELEMETRY_FILTER = "telemetryFilter";
        public const string STATISTICS_FILTER = "statisticsFilter";
        public const string CAMERA_DATA = "cameraData";
        public const string CAMERA_SETTINGS = "cameraSettings";
        public const string VEHICLE_SOUNDS = "vehicleSounds";

        public UserVehicle UserVehicle { get; private set; }

        public HUDVehicleData HudData { get; private set; }

        public HUDConfigurationParametersData HudConfigurationParameters { get; private set; }

        public TelemetryToBabel TelemetryToBabel { get; private set; }

        public TelemetryFilter TelemetryFilter { get; private set; }

        public StatisticsFilter StatisticsFilter { get; private set; }

        public TellaDor.Services.CameraVehicleData CameraData { get; private set; }

        public TellaDor.Services.CameraVehicleSettings CameraSettings { get; private set; }

        public TellaDor.Services.Audio.VehicleSounds VehicleSounds { get; private set; }

        /// <summary>Menu key of the vehicle (the VEHICLE_TYPE value).</summary>
        public string MenuKey
        {
            get { return UserVehicle == null ? string.Empty : UserVehicle.key; }
        }

        public void Init(UserData userData, int id)
        {
            UserVehicle = userData.userVehicles.GetById(id);

            HudData = CreateAsset<HUDVehicleData>(HUD_DATA);
            HudConfigurationParameters = CreateAsset<HUDConfigurationParametersData>(HUD_CONFIGURATION_PARAMETERS);
            TelemetryToBabel = CreateAsset<TelemetryToBabel>(TELEMETRY_TO_BABEL);
            TelemetryFilter = CreateAsset<TelemetryFilter>(TELEMETRY_FILTER);
            StatisticsFilter = CreateAsset<StatisticsFilter>(STATISTICS_FILTER);
            CameraData = CreateAsset<TellaDor.Services.CameraVehicleData>(CAMERA_DATA);
            CameraSettings = CreateAsset<TellaDor.Services.CameraVehicleSettings>(CAMERA_SETTINGS);
            VehicleSounds = CreateAsset<TellaDor.Services.Audio.VehicleSounds>(VEHICLE_SOUNDS);
        }

        public bool IsBus()
        {
            return UserVehicle != null && UserVehicle.bus;
        }

        #region Menu options (HUD configuration parameters)

        public bool AllowableLoad()
        {
            return HasParameters() && HudConfigurationParameters.AllowableLoad;
        }

        public bool AllowableLoadType()
        {
            return HasParameters() && HudConfigurationParameters.AllowableLoadType;
        }

        public bool AllowableLoadViscosity()
        {
            return HasParameters() && HudConfigurationParameters.AllowableLoadViscosity;
        }

        public bool SpeedLimiterOnBoard()
        {
            return HasParameters() && HudConfigurationParameters.SpeedLimiterOnBoard;
        }

        public bool CruiseSpeedOnBoard()
        {
            return HasParameters() && HudConfigurationParameters.CruiseSpeedOnBoard;
        }

        public bool BlindSpotOnBoardOnBoard()
        {
            return HasParameters() && HudConfigurationParameters.BlindSpotOnBoard;
        }

        public bool ParkingSensorOnBoard()
        {
            return HasParameters() && HudConfigurationParameters.ParkingSensorOnBoard;
        }

        public bool HasSnowThickness()
        {
            return HasParameters() && HudConfigurationParameters.SnowThickness;
        }

        public bool HasChainsAvailable()
        {
            return HasParameters() && HudConfigurationParameters.AvailableChains;
        }

        public bool HasWindDirection()
        {
            return HasParameters() && HudConfigurationParameters.WindDirection;
        }

        public bool HasWindIntensity()
        {
            return HasParameters() && HudConfigurationParameters.WindIntensity;
        }

        public bool ABS()
        {
            return HasParameters() && HudConfigurationParameters.ABS;
        }

        public bool ASR()
        {
            return HasParameters() && HudConfigurationParameters.ASR;
        }

        public bool ESP()
        {
            return HasParameters() && HudConfigurationParameters.ESP;
        }

        public bool Inclinometer()
        {
            return HasParameters() && HudConfigurationParameters.Inclinometer;
        }

        #endregion

        private bool HasParameters()
        {
            return ObjectUtil.IsNotNull(HudConfigurationParameters);
        }

        /// <summary>
        /// The vehicle's asset of that name, made from its serialized data over the vehicle's asset of Resources
        /// ("KEY/assetName", which holds the prefabs it references); null when it has no data.
        /// </summary>
        private T CreateAsset<T>(string assetName) where T : ScriptableObject
        {
            string json;
            if (UserVehicle == null || UserVehicle.assets == null || !UserVehicle.assets.TryGetValue(assetName, out json))
            {
                return null;
            }

            T resource = Resources.Load<T>(UserVehicle.key + "/" + assetName);
            T asset = resource != null ? Object.Instantiate(resource) : ScriptableObject.CreateInstance<T>();
            JsonUtility.FromJsonOverwrite(json, asset);
            LoadPrefabs(json, asset);
            asset.name = UserVehicle.key + "/" + assetName;
            return asset;
        }

        /// <summary>
        /// The prefabs that the asset references (a panel of the HUD data...): the database names each by its Resources
        /// path, which is also the name that the screens instantiate it by.
        /// </summary>
        private static void LoadPrefabs(string json, ScriptableObject asset)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                foreach (JsonProperty member in document.RootElement.EnumerateObject())
                {
                    FieldInfo field = asset.GetType().GetField(member.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                    if (field != null && field.FieldType == typeof(GameObject) && member.Value.ValueKind == JsonValueKind.String)
                    {
                        field.SetValue(asset, Resources.Load<GameObject>(member.Value.GetString()));
                    }
                }
            }
        }
    }
}
