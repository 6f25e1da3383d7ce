using System;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Preset of the icy weather.
    /// </summary>
    [Serializable]
    public class IcyModifier : ModifierEnvironment
    {
        public IcyModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.ICY;
        }
    }
}
