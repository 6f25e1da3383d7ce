using System;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Preset of the rain of the weather.
    /// </summary>
    [Serializable]
    public class RainyModifier : ModifierEnvironment
    {
        public RainyModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.RAINY;
        }
    }
}
