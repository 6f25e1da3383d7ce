using System.Collections.Generic;
using System.Globalization;
using TellaDor.Common.ScenarioCommon;
using UnityEngine;
using VehicleDynamics.Cargo;
using VehicleFactory;

namespace TellaDor.Services
{
    /// <summary>
    /// Translates between the exercise's menu parameter values and the vehicle dynamics' values: the vehicle options of
    /// the exercise (ParsedSettings) from its parameters, the wind the exercise sets, and the load's placement back to
    /// its menu values.
    /// </summary>
    public class VehicleConfigurationParserService : IVehicleConfigurationParserService
    {
        private const string DefaultWindSpace = "WORLD";
        private const string DefaultWindDirection = "NORTH";
        private const string DefaultWindIntensity = "NONE";

        private readonly IContextService contextService;

        public VehicleConfigurationParserService(IContextService contextService)
        {
            this.contextService = contextService;
        }

        public string WindSpace => DefaultWindSpace;

        public string WindDirection => Value(contextService.OriginalExerciseParameteres, ExerciseParamKeys.PARAM_WIND_DIRECTION) ?? DefaultWindDirection;

        public string WindIntesity => Value(contextService.OriginalExerciseParameteres, ExerciseParamKeys.PARAM_WIND_INTENSITY) ?? DefaultWindIntensity;

        /// <summary>The vehicle options the exercise's parameters choose.</summary>
        public ParsedSettings ParseSettings(Dictionary<string, string> parameters)
        {
            var settings = new ParsedSettings();
            settings.gearboxType = Value(parameters, ExerciseParamKeys.PARAM_TRANSMISSION_TYPE) == ExerciseParamKeys.TRANSMISSION_AUTOMATIC_PARAMVALUE
                ? VehiclePhysics.Gearbox.Type.Automatic
                : VehiclePhysics.Gearbox.Type.Manual;

            float load;
            if (float.TryParse(Value(parameters, ExerciseParamKeys.PARAM_WEIGHT_CHARGE), NumberStyles.Float, CultureInfo.InvariantCulture, out load))
            {
                settings.loadPercentage = Mathf.Clamp01(load);
            }

            settings.longitudinalLoadPosition = Position(Value(parameters, ExerciseParamKeys.PARAM_POSITION_CHARGE),
                ExerciseParamKeys.BACK_POSITION_PARAMVALUE, ExerciseParamKeys.FRONT_POSITION_PARAMVALUE);
            settings.lateralLoadPosition = Position(Value(parameters, ExerciseParamKeys.PARAM_LAT_POSITION_CHARGE),
                ExerciseParamKeys.LEFT_POSITION_PARAMVALUE, ExerciseParamKeys.RIGHT_POSITION_PARAMVALUE);
            settings.verticalLoadPosition = Position(Value(parameters, ExerciseParamKeys.PARAM_VERT_POSITION_CHARGE),
                ExerciseParamKeys.BOTTOM_POSITION_PARAMVALUE, ExerciseParamKeys.TOP_POSITION_PARAMVALUE);

            string viscosity = Value(parameters, ExerciseParamKeys.PARAM_CHARGE_VISCOSITY);
            settings.viscosity = viscosity == ExerciseParamKeys.VISCOSITY_HIGH_PARAMVALUE ? ViscosityLevel.High
                : viscosity == ExerciseParamKeys.VISCOSITY_MID_PARAMVALUE ? ViscosityLevel.Mid
                : ViscosityLevel.Low;

            settings.abs = IsActive(parameters, ExerciseParamKeys.PARAM_ABS);
            settings.asr = IsActive(parameters, ExerciseParamKeys.PARAM_ASR);
            settings.esp = IsActive(parameters, ExerciseParamKeys.PARAM_ESP);
            settings.speedLimiter = IsActive(parameters, ExerciseParamKeys.PARAM_SPEED_LIMITER);
            string cruise = Value(parameters, ExerciseParamKeys.PARAM_CRUISE_SPEED);
            settings.cruiseControl = !string.IsNullOrEmpty(cruise) && cruise != ExerciseParamKeys.DEACTIVATE_PARAMVALUE && cruise != ExerciseParamKeys.NONE_PARAMVALUE;
            settings.blindSpotSensor = IsActive(parameters, ExerciseParamKeys.PARAM_BLIND_SPOT_SENSOR);
            settings.parkingSensor = IsActive(parameters, ExerciseParamKeys.PARAM_PARKING_SENSOR);
            settings.inclinometer = IsActive(parameters, ExerciseParamKeys.PARAM_INCLINOMETER);
            settings.chains = IsActive(parameters, ExerciseParamKeys.PARAM_CHAINS);
            return settings;
        }

        public string ParseLongitudinalLoadFromDynamicsToMenu(LoadPosition position)
        {
            return Menu(position, ExerciseParamKeys.BACK_POSITION_PARAMVALUE, ExerciseParamKeys.FRONT_POSITION_PARAMVALUE);
        }

        public string ParseLateralLoadFromDynamicsToMenu(LoadPosition position)
        {
            return Menu(position, ExerciseParamKeys.LEFT_POSITION_PARAMVALUE, ExerciseParamKeys.RIGHT_POSITION_PARAMVALUE);
        }

        public string ParseVerticalLoadFromDynamicsToMenu(LoadPosition position)
        {
            return Menu(position, ExerciseParamKeys.BOTTOM_POSITION_PARAMVALUE, ExerciseParamKeys.TOP_POSITION_PARAMVALUE);
        }

        public string ParseViscosityLevelFromDynamicsToMenu(ViscosityLevel viscosity)
        {
            switch (viscosity)
            {
                case ViscosityLevel.High: return ExerciseParamKeys.VISCOSITY_HIGH_PARAMVALUE;
                case ViscosityLevel.Mid: return ExerciseParamKeys.VISCOSITY_MID_PARAMVALUE;
                default: return ExerciseParamKeys.VISCOSITY_LOW_PARAMVALUE;
            }
        }

        private static string Value(Dictionary<string, string> parameters, string key)
        {
            string value;
            return parameters.TryGetValue(key, out value) ? value : null;
        }

        private static bool IsActive(Dictionary<string, string> parameters, string key)
        {
            return Value(parameters, key) == ExerciseParamKeys.ACTIVATE_PARAMVALUE;
        }

        private static LoadPosition Position(string value, string inferior, string superior)
        {
            return value == inferior ? LoadPosition.Inferior : value == superior ? LoadPosition.Superior : LoadPosition.Middle;
        }

        private static string Menu(LoadPosition position, string inferior, string superior)
        {
            return position == LoadPosition.Inferior ? inferior : position == LoadPosition.Superior ? superior : ExerciseParamKeys.MIDDLE_POSITION_PARAMVALUE;
        }
    }
}
