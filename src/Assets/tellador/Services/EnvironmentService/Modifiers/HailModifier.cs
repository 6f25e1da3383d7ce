using System;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Preset of the hail of the weather.
    /// </summary>
    [Serializable]
    public class HailModifier : ModifierEnvironment
    {
        public HailModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.HAIL;
        }
    }
}
