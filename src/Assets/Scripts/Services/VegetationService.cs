/*
 * Drives the Vegetation Studio systems of the loaded scenery from the scenery's vegetation
 * settings and the environment state. On initialization it registers the simulator's cameras with
 * the vegetation manager, loads any persistent vegetation package, and sets density and draw
 * distances according to VR or desktop and the simulator mode. It then follows environment
 * configuration changes to add or remove snow on the vegetation. When the scene has no vegetation
 * manager, the service only reports itself ready and configures nothing.
 */
using AwesomeTechnologies.VegetationStudio;
using System;
using System.Collections.Generic;
using TellaDor.Configuration;
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using TellaDor.Services.SceneryService;
using TellaDor.SimulatorModes;
using UnityEngine;
using Zenject;
using AwesomeTechnologies.VegetationSystem;
using AwesomeTechnologies.Vegetation.PersistentStorage;
using TellaDor.Services.VR;
using TellaDor.Utils;
using TellaDor;
using System.Linq;

public class VegetationService : MonoService, IVegetationService
{
    #region Injects
    [Inject] private IEnvironmentService _environmentService;
    [Inject] private IAWSCameraService _cameraService;
    [InjectOptional] private IAWSPIPOCameraService _pipoCameraService;
    [Inject] private ISceneryService _sceneryService;
    [Inject] private IConfiguration _configuration;
    [Inject] private IDataBusService _dataBusService;
    [Inject] private ISimulatorModes _simMode;
    [Inject] private IGlobalVRService _globalVrService;
    [Inject] private IRearviewService _rearviewService;
    #endregion

    #region Private fields
    EnvironmentParams.TVegetation vegetationBase;
    private PersistentVegetationStorage bakedVegetationHolder;
    private VegetationSetting.VegetationDensity _vegetationDensity;
    private VegetationSetting.VegetationDistance _vegetationDistance;
    private VegetationSetting.VegetationDistance _vegetationlowVisibilityDistance;
    /// <summary>
    /// Shared lookup key into the snow settings; its Intensity is overwritten on each snowy
    /// configuration.
    /// </summary>
    VegetationSetting.VegetationKey key = new VegetationSetting.VegetationKey(EnvironmentParams.TIntensity.NONE);
    private DataBusObject dataBusObject;
    private bool fullBeamLightsEnabled;
    #endregion

    /// <summary>
    /// Cached manager list, null until InitializeInScene finds a vegetation manager;
    /// OnEnvConfiguration checks it before doing anything.
    /// </summary>
    private List<VegetationSystemPro> _vegetationSystemList;
    private VegetationSetting _vegetationSetting;
    /// <summary>
    /// Whether the last applied configuration was snowy, so snow is cleared only on the transition
    /// out of snow.
    /// </summary>
    private bool _snowEnabled;

    public override event ServiceReady OnServiceReady;
    public override event ServiceInitializationFailed OnServiceFailed;

    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
        // A duplicate instance reports an error and is never marked ready.
        if (CheckInstance())
        {
            OnServiceFailed?.Invoke(this, ServicesErrors.DUPLICATED_SERVICE, ServicesSeverity.ERROR, String.Format("Service {0} has been instanced twice", ServiceName));
            return;
        }

        // Without a manager nothing else can be configured, so the service declares itself ready
        // at once and subscribes to nothing.
        if (VegetationStudioManager.Instance == null)
        {
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
            return;
        }

        _vegetationSystemList = VegetationStudioManager.Instance.VegetationSystemList;

        // Must be loaded before the environment handler is hooked, because that handler may run
        // immediately below and reads the snow settings.
        _vegetationSetting = _sceneryService.GetScenerySetting<VegetationSetting>();

        _environmentService.OnEnvConfiguration += OnEnvConfiguration;
        // The current configuration is applied now if the environment is ready, otherwise once
        // through a one-shot ready handler. Either way, OnEnvConfiguration stays subscribed for
        // later changes.
        if (_environmentService.IsServiceReady)
        {
            OnEnvConfiguration(_environmentService.EnvironmentConfig);
        }
        else
        {
            _environmentService.OnServiceReady += OnEnvironmentServiceReady;
        }

        AddEnvironmentCameras();
        AddRearviewsCameras();
        // Uses the sky system's directional volume light as the sun for vegetation.
        VegetationStudioManager.SetSunDirectionalLight(EnviroSky.instance.directVolumeLight.Light);

        // Null when the scene has no persistent storage; UpdateVegetation checks for that before
        // loading a package.
        bakedVegetationHolder = UnityEngine.Object.FindObjectOfType<PersistentVegetationStorage>();
        UpdateVegetation();

        SubscribeToLights();

        IsServiceReady = true;
        OnServiceReady?.Invoke(this);
    }

    /// <summary>
    /// Unsubscribes itself first, so the initial configuration is applied only once.
    /// </summary>
    private void OnEnvironmentServiceReady(IService service)
    {
        _environmentService.OnServiceReady -= OnEnvironmentServiceReady;
        OnEnvConfiguration(_environmentService.EnvironmentConfig);
    }

    /// <summary>
    /// Detaching handlers that were never attached, as happens when no vegetation manager existed,
    /// has no effect.
    /// </summary>
    public void FinalizeInScene()
    {
        _environmentService.OnEnvConfiguration -= OnEnvConfiguration;
        UnsubscribeToLights();
    }

    /// <summary>
    /// Forces every cell of every vegetation system to spawn.
    /// </summary>
    private void WarmUpVegetation()
    {
        foreach (var vegetationSystem in VegetationStudioManager.Instance.VegetationSystemList)
        {
            foreach (var currentCell in vegetationSystem.VegetationCellList)
            {
                vegetationSystem.SpawnVegetationCell(currentCell);
            }
        }
    }

    public void UpdateVegetation()
    {
        // VR and desktop use separate density and distance presets from the scenery setting.
        if (_globalVrService.IsVR())
        {
            _vegetationDensity = _vegetationSetting.vrDensity;
            _vegetationDistance = _vegetationSetting.vrDistance;
            _vegetationlowVisibilityDistance = _vegetationSetting.vrLowVisibilityDistance;
        }
        else
        {
            _vegetationDensity = _vegetationSetting.simulationDensity;
            _vegetationDistance = _vegetationSetting.simulationDistance;
            _vegetationlowVisibilityDistance = _vegetationSetting.simulationLowVisibilityDistance;
        }

        if (ObjectUtil.IsNotNull(_vegetationSetting.PersistentVegetation) && ObjectUtil.IsNotNull(bakedVegetationHolder))
        {
            bakedVegetationHolder.SetPersistentVegetationStoragePackage(_vegetationSetting.PersistentVegetation);
        }

        // Training manager mode ignores the distance preset and uses fixed distances: 1000 for
        // plants, 100 for additional tree meshes and 2000 for billboards. It keeps the preset's
        // tree density and sets plant and grass density to 0.
        if (_simMode.IsTrainingManagerMode())
        {
            UpdateVegetationDistances(1000, 100, 2000);
            UpdateVegetationDensity(_vegetationDensity.treeDensity, 0, 0);
            return;
        }

        UpdateVegetationDensity(_vegetationDensity);
        UpdateVegetationDistances(_vegetationDistance);
    }

    /// <summary>
    /// The snow intensity is read from the environment service's current configuration; only the
    /// weather check uses the argument.
    /// </summary>
    private void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
    {
        if (VegetationStudioManager.Instance == null || _vegetationSystemList == null) return;

        // Example: going from SNOW to RAIN sets snow to 0, RAIN to RAIN leaves it unchanged, and
        // every snowy configuration reapplies the amount for the current intensity.
        bool snowChange = environmentConfiguration.CurrentWeather.Equals(EnvironmentParams.TWeather.SNOW);
        if (snowChange.Equals(true))
        {
            key.Intensity = _environmentService.EnvironmentConfig.CurrentIntensity;
            SetSnowValue(_vegetationSetting.Setting[key]);
        }
        else if (!snowChange.Equals(_snowEnabled) && snowChange.Equals(false))
        {
            SetSnowValue(0);
        }
        _snowEnabled = snowChange;
    }


    /// <summary>
    /// Only systems whose snow amount actually differs get the new value and a material refresh.
    /// </summary>
    private void SetSnowValue(float value)
    {
        for (var i = 0; i < _vegetationSystemList.Count; i++)
        {
            if (_vegetationSystemList[i].EnvironmentSettings.SnowAmount != value)
            {
                _vegetationSystemList[i].EnvironmentSettings.SnowAmount = value;
                _vegetationSystemList[i].RefreshMaterials();
            }
        }
    }

    private void SubscribeToLights()
    {
        // Full-beam light changes are subscribed to only in simulation mode.
        if (_simMode.IsSimulationMode() && ObjectUtil.IsNotNull(_dataBusService))
        {
            _dataBusService.SubscribeOnChangeValue(DataBusKey.FullBeamLights, OnLights);
        }
    }

    private void OnLights(DataBusObject data)
    {

    }

    private void UnsubscribeToLights()
    {
        if (ObjectUtil.IsNotNull(_dataBusService))
        {
            _dataBusService.UnsubscribeOnChangeValue(DataBusKey.FullBeamLights, OnLights);
        }
    }

    /// <summary>
    /// Add the cameras with which the vegetation system will interact in order to render 
    /// vegation alongside the existing cameras.
    /// </summary>
    private void AddEnvironmentCameras()
    {
        // Training manager mode registers only the camera under the main camera object. Other
        // modes register every environment camera of the main logic camera, plus those of
        // _pipoCameraService when it is present.
        if(_simMode.IsTrainingManagerMode())
        {
            AddCamerasTM();
            return;
        }
        AddCamerasCommon();
    }

    private void AddCamerasCommon()
    {
        foreach (var camera in _cameraService.MainLogicCamera.EnvironmentCameras)
        {
            AddCamera(camera);
        }
        // The PIPO camera service is optionally injected and may be absent.
        if (_pipoCameraService == null)
        {
            return;
        }
        foreach (var camera in _pipoCameraService.POLogicCamera.EnvironmentCameras)
        {
            AddCamera(camera);
        }
    }

    private void AddCamerasTM()
    {
        AddCamera(_cameraService.MainCamera.GetComponentInChildren<Camera>());
    }

    private void AddCamera(Camera camera)
    {
        VegetationStudioManager.AddCamera(camera, false, true, false);
    }

    private void AddRearviewsCameras()
    {
        foreach (var camera in _rearviewService.GetRearviewCameras())
        {
            // Rearview cameras are registered with the last flag set to true, unlike the
            // environment cameras.
            VegetationStudioManager.AddCamera(camera, false, true, true);
        }
    }

    /// <summary>
    /// This method update the distances from where the vegetation is visible 
    /// from within the scene
    /// </summary>
    /// <param name="vd"></param>
    public void UpdateVegetationDistances(VegetationSetting.VegetationDistance vd)
    {
        //call my other method to update the vegetation distances
        UpdateVegetationDistances(vd.vegetationDistance, vd.treeDistance, vd.billboardDistance);
    }

    /// <summary>
    /// Writes the same three distances to every vegetation system, so a vegetation manager instance
    /// must exist.
    /// </summary>
    public void UpdateVegetationDistances(float vegetationDist, float treeDist, float billboardDist)
    {
        foreach (var vegetationSystem in VegetationStudioManager.Instance.VegetationSystemList)
        {
            vegetationSystem.VegetationSettings.PlantDistance = vegetationDist;
            vegetationSystem.VegetationSettings.AdditionalTreeMeshDistance = treeDist;
            vegetationSystem.VegetationSettings.AdditionalBillboardDistance = billboardDist;
        }
    }

    /// <summary>
    /// Unpacks the preset's three densities and delegates to the float overload.
    /// </summary>
    public void UpdateVegetationDensity(VegetationSetting.VegetationDensity vd)
    {
        float treeDens = vd.treeDensity;
        float plantDens = vd.plantDensity;
        float grassDens = vd.grassDensity;
        UpdateVegetationDensity(treeDens, plantDens, grassDens);
    }

    /// <summary>
    /// This method update the density of the vegetation
    /// </summary>
    /// <param name="treeDens"></param>
    /// <param name="plantDens"></param>
    /// <param name="grassDens"></param>
    public void UpdateVegetationDensity(float treeDens, float plantDens, float grassDens)
    {
        // Each vegetation system receives identical tree, plant and grass densities.
        foreach (var vegetationSystem in VegetationStudioManager.Instance.VegetationSystemList)
        {
            vegetationSystem.VegetationSettings.TreeDensity = treeDens;
            vegetationSystem.VegetationSettings.PlantDensity = plantDens;
            vegetationSystem.VegetationSettings.GrassDensity = grassDens;
        }
    }

    /// <summary>
    /// Reports readiness without configuring any vegetation.
    /// </summary>
    void OnLoad(UnityEngine.Object[] objects)
    {
        IsServiceReady = true;

        if (ObjectUtil.IsNotNull(OnServiceReady))
            OnServiceReady(this);
    }


    /// <summary>
    /// Only clears the ready flag; the handlers stay attached until FinalizeInScene.
    /// </summary>
    public void OnExerciseEndInScene()
    {
        IsServiceReady = false;
    }
}
