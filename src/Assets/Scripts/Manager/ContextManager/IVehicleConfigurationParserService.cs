using VehicleDynamics.Cargo;

namespace TellaDor.Services
{
    /// <summary>
    /// Translates between the exercise's menu parameter values (WIND_*, POSITION_CHARGE, CHARGE_VISCOSITY...)
    /// and the vehicle dynamics' values.
    /// </summary>
    public interface IVehicleConfigurationParserService
    {
        /// <summary>The wind's reference space: "WORLD" or "SELF".</summary>
        string WindSpace { get; }

        /// <summary>The wind's direction: "NORTH", "EAST", "SOUTH" or "WEST".</summary>
        string WindDirection { get; }

        /// <summary>The wind's intensity: "NONE", "LOW", "MODERATE" or "HIGH".</summary>
        string WindIntesity { get; }

        string ParseLongitudinalLoadFromDynamicsToMenu(LoadPosition position);

        string ParseLateralLoadFromDynamicsToMenu(LoadPosition position);

        string ParseVerticalLoadFromDynamicsToMenu(LoadPosition position);

        string ParseViscosityLevelFromDynamicsToMenu(ViscosityLevel viscosity);
    }
}
