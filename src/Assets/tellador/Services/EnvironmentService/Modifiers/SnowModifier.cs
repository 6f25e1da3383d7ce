using System;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Preset of the snowy weather.
    /// </summary>
    [Serializable]
    public class SnowModifier : ModifierEnvironment
    {
        public SnowModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.SNOW;
        }
    }
}
