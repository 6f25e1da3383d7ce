using System;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Applies one kind of modifier (EnvironmentParams.TModifiers) to the scene with its preset of the
    /// EnvironmentSetting. The service keeps one manager for each kind, in the order of TModifiers.
    /// </summary>
    public interface IModifiersManager : IDisposable
    {
        EnvironmentParams.TModifiers ModifiersType { get; }

        /// <summary>
        /// Whether the simulated vehicle is under a roof (no weather there).
        /// </summary>
        bool UnderRoof { get; set; }

        void SetPresetDefault(IModifierEnvironment modifier);

        void Initialize();

        void Apply(EnvironmentConfigurationParams environmentConfigurationOverride);

        void Revert();

        /// <returns>False when the intensity of this kind cannot go up.</returns>
        bool UpIntensity(EnvironmentConfigurationParams environmentConfigurationOverride, out EnvironmentParams.TIntensity newIntensity);

        /// <returns>False when the intensity of this kind cannot go down.</returns>
        bool DownIntensity(EnvironmentConfigurationParams environmentConfigurationOverride, out EnvironmentParams.TIntensity newIntensity);
    }
}
