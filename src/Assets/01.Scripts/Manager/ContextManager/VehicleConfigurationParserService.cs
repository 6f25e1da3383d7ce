using System.Collections.Generic;
using TellaDor.Common.ScenarioCommon;
using VehicleDynamics.Cargo;
using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Translates between the exercise's menu parameter values and the vehicle dynamics' values: the wind of the
    /// exercise (WIND_DIRECTION, WIND_INTENSITY; a wind without a compass direction blows from the east and a
    /// missing intensity is moderate, as the interop fills them) and the cargo's positions and viscosity.
    /// </summary>
    public class VehicleConfigurationParserService : IVehicleConfigurationParserService
    {
        private const string DefaultWindDirection = "EAST";
        private const string DefaultWindIntensity = "MODERATE";
        private static readonly string[] WindDirections = { "NORTH", "EAST", "SOUTH", "WEST" };

        [Inject]
        private IContextService _contextService;

        /// <summary>The exercise's wind blows along the compass: world axes.</summary>
        public string WindSpace
        {
            get { return "WORLD"; }
        }

        public string WindDirection
        {
            get
            {
                string direction = Parameter(ExerciseParamKeys.PARAM_WIND_DIRECTION);
                return System.Array.IndexOf(WindDirections, direction) >= 0 ? direction : DefaultWindDirection;
            }
        }

        public string WindIntesity
        {
            get { return Parameter(ExerciseParamKeys.PARAM_WIND_INTENSITY) ?? DefaultWindIntensity; }
        }

        public string ParseLongitudinalLoadFromDynamicsToMenu(LoadPosition position)
        {
            return Position(position, ExerciseParamKeys.BACK_POSITION_PARAMVALUE, ExerciseParamKeys.FRONT_POSITION_PARAMVALUE);
        }

        public string ParseLateralLoadFromDynamicsToMenu(LoadPosition position)
        {
            return Position(position, ExerciseParamKeys.LEFT_POSITION_PARAMVALUE, ExerciseParamKeys.RIGHT_POSITION_PARAMVALUE);
        }

        public string ParseVerticalLoadFromDynamicsToMenu(LoadPosition position)
        {
            return Position(position, ExerciseParamKeys.BOTTOM_POSITION_PARAMVALUE, ExerciseParamKeys.TOP_POSITION_PARAMVALUE);
        }

        public string ParseViscosityLevelFromDynamicsToMenu(ViscosityLevel viscosity)
        {
            switch (viscosity)
            {
                case ViscosityLevel.High:
                    return ExerciseParamKeys.VISCOSITY_HIGH_PARAMVALUE;
                case ViscosityLevel.Mid:
                    return ExerciseParamKeys.VISCOSITY_MID_PARAMVALUE;
                default:
                    return ExerciseParamKeys.VISCOSITY_LOW_PARAMVALUE;
            }
        }

        private static string Position(LoadPosition position, string inferior, string superior)
        {
            switch (position)
            {
                case LoadPosition.Inferior:
                    return inferior;
                case LoadPosition.Superior:
                    return superior;
                default:
                    return ExerciseParamKeys.MIDDLE_POSITION_PARAMVALUE;
            }
        }

        private string Parameter(string key)
        {
            string value;
            Dictionary<string, string> parameters = _contextService.OriginalExerciseParameteres;
            return parameters != null && parameters.TryGetValue(key, out value) ? value : null;
        }
    }
}
