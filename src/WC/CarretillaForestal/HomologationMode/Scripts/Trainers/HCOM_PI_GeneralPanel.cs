/*
 * Builds a panel title from the remote vehicle's type and the exercise scenario. The scenario
 * title is looked up in InitializeComponent from the SCENARIO exercise parameter. The vehicle
 * title is looked up on injection if the remote vehicle already exists, or otherwise when
 * OnRemoteVehicle fires. ShowComponent writes the combined, localized, upper-cased title only
 * while a remote motor vehicle exists, so a first call can leave the title untouched until
 * OnRemoteVehicle calls it again with the stored screen data.
 */
using TellaDor.Configuration;
using TellaDor.HCommons;
using TellaDor.Services;
using System.Linq;
using Zenject;
namespace TellaDor.HUD
{
    public class HCOM_PI_GeneralPanel : AbstractHComponent
    {
        private HDES_PI_GeneralPanel generalPanelDescriptor;
        private IContextService _contextService;
        private IConfiguration _configuration;
        private VehicleDynamics.IVehicleService _vehicleService;
        private ParamDB _paramDB;
        private string scene;
        private string vehicle;

        [Inject]
        private void Initialize(IContextService contextService, IConfiguration configuration, VehicleDynamics.IVehicleService vehicleService)
        {
            _contextService = contextService;
            _configuration = configuration;
            _vehicleService = vehicleService;
            _paramDB = _configuration.SimulationParametersDB;

            // With no remote vehicle yet, the title lookup waits for the event, and the handler
            // unsubscribes itself so it runs once.
            if (_vehicleService.RemoteMotorVehicle == null)
            {
                _vehicleService.OnRemoteVehicle += OnRemoteVehicle;
            }
            else
            {
                GetVehicleTitle();
            }
        }

        private void GetVehicleTitle()
        {
            vehicle = string.Empty;
            if (ObjectUtil.IsNotNull(_vehicleService.RemoteStaticInfo.MenuKey) && !_vehicleService.RemoteStaticInfo.MenuKey.Equals(string.Empty))
            {
                // First throws if no VEHICLE_TYPE value matches the menu key, so every menu key
                // must exist in the parameter database.
                vehicle = _paramDB.GetParamByID("VEHICLE_TYPE").Values.First(x => x.Value.Equals(_vehicleService.RemoteStaticInfo.MenuKey)).Title;
            }
        }

        public override void ShowComponent(object screenData)
        {
            _screenData = screenData;
            if (ObjectUtil.IsNotNull(_vehicleService) && ObjectUtil.IsNotNull(_vehicleService.RemoteMotorVehicle))
            {
                // The separator appears only when both parts are non-empty: vehicle "X" with scene
                // "" gives just the upper-cased localization of X.
                generalPanelDescriptor.Title.text = (ObjectUtil.IsNotNull(vehicle) && !vehicle.Equals(string.Empty) ? Localization.Get(vehicle).ToUpper() : string.Empty)
                    + (ObjectUtil.IsNull(vehicle) || vehicle.Equals(string.Empty) || ObjectUtil.IsNull(scene) || scene.Equals(string.Empty) ? string.Empty : " - ")
                    + (ObjectUtil.IsNotNull(scene) && !scene.Equals(string.Empty) ? Localization.Get(scene).ToUpper() : string.Empty);
            }
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            generalPanelDescriptor = (HDES_PI_GeneralPanel)descriptor;

            scene = string.Empty;
            if (_contextService.OriginalExerciseParameteres.TryGetValue("SCENARIO", out scene))
            {
                scene = _paramDB.GetParamByID("SCENARIO").Values.First(x => x.Value.Equals(scene)).Title;
            }
        }

        private void OnRemoteVehicle()
        {
            _vehicleService.OnRemoteVehicle -= OnRemoteVehicle;
            GetVehicleTitle();
            ShowComponent(_screenData);
        }
    }
}
