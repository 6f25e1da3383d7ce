/*
 * Builds one toggle for each equipment feature of the vehicle type stored in the exercise's
 * "VEHICLE_TYPE" parameter, labelled with localized text. Each toggle starts from the parameter
 * stored under its option name, or on if there is none. Each change writes "True" or "False" back
 * under that name. GetVehicleParams rebuilds the panel and needs the injected services and a
 * stored vehicle type.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace TrainingManager.UI
{
    public class AdvancedVehicleConfig : MonoBehaviour
    {

        public GameObject ChildPanel;


        public Toggle ToggleItem;

        private ITrainingManagerEditorGlobalService _trainingManagerGlobalService;
        private ILocalizationService _localizationService;
        private IVehicleDatabaseService _vehicleDb;

        void Awake()
        {
        }

        [Inject]
        private void Construct(ITrainingManagerEditorGlobalService trainingManagerGlobalService, IVehicleDatabaseService vehicleDb, ILocalizationService localizationService)
        {

            _trainingManagerGlobalService = trainingManagerGlobalService;

            _vehicleDb = vehicleDb;
            _localizationService = localizationService;
        }

        public void GetVehicleParams()
        {
            // Removes toggles left from an earlier call so that repeated calls do not stack
            // duplicates.
            TransformUtils.DestroyAllChildrens(ChildPanel.transform);

            string vechicleType = _trainingManagerGlobalService.GetExerciseParam("VEHICLE_TYPE");

            // Each check looks the vehicle up again by its menu key, and the order of the checks
            // sets the order of the toggles in the panel.
            if (_vehicleDb.GetByMenuKey(vechicleType).Inclinometer())
            {
                AddToggleParam("INCLINOMETER", "locution_1144");
            }
            if (_vehicleDb.GetByMenuKey(vechicleType).SpeedLimiterOnBoard())
            {
                AddToggleParam("SPEED_LIMITER", "locution_0748");
            }
            if (_vehicleDb.GetByMenuKey(vechicleType).ParkingSensorOnBoard())
            {
                AddToggleParam("PARKING_SENSOR", "locution_0716");
            }
            if (_vehicleDb.GetByMenuKey(vechicleType).CruiseSpeedOnBoard())
            {
                AddToggleParam("CRUISE_SPEED", "locution_0752");
            }
            if (_vehicleDb.GetByMenuKey(vechicleType).BlindSpotOnBoardOnBoard())
            {
                AddToggleParam("BLIND_SPOT_SENSOR", "locution_0756");
            }
            if (_vehicleDb.GetByMenuKey(vechicleType).HasChainsAvailable())
            {
                AddToggleParam("CHAINS", "locution_1162");
            }
            if (_vehicleDb.GetByMenuKey(vechicleType).ABS())
            {
                AddToggleParam("ABS", "locution_0719");
            }
            if (_vehicleDb.GetByMenuKey(vechicleType).ASR())
            {
                AddToggleParam("ASR", "locution_0718");
            }
            if (_vehicleDb.GetByMenuKey(vechicleType).ESP())
            {
                AddToggleParam("ESP", "locution_0717");
            }
        }

        void AddToggleParam(string option, string locution)
        {
            Toggle newOption = Instantiate(ToggleItem, ChildPanel.transform);
            string storedValue = _trainingManagerGlobalService.GetExerciseParam(option);
            // bool.TryParse ignores case, so a stored "False" gives off and "true" gives on; an
            // empty value or an unparsable one such as "yes" fails to parse and gives on.
            newOption.isOn = !bool.TryParse(storedValue, out bool storedOn) || storedOn;
            newOption.name = option;
            // The listener is added after isOn has been set, so setting the initial state does not
            // write the parameter back.
            newOption.onValueChanged.AddListener(delegate {
                ToggleValueChanged(newOption);
            });
            // The ToggleItem prefab must carry an ExerciseToggle and a TextMeshProUGUI child, or
            // these lookups fail. No controller is set, so the ExerciseToggle forwards nothing.
            newOption.GetComponent<ExerciseToggle>().ParamName = option;
            newOption.GetComponentInChildren<TextMeshProUGUI>().text = _localizationService.Get(locution);

            // A missing or empty parameter is filled with the default shown, so the exercise holds
            // a value even if the user never clicks the toggle.
            if (string.IsNullOrEmpty(_trainingManagerGlobalService.GetExerciseParam(newOption.name)))
                _trainingManagerGlobalService.AddExerciseParam(newOption.name, newOption.isOn.ToString());
        }

        void ToggleValueChanged(Toggle toggle)
        {
            // toggle.name is the option key set when the toggle was created, for example "ABS".
            _trainingManagerGlobalService.AddExerciseParam(toggle.name, toggle.isOn.ToString());
        }
    }
}
