using System;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Preset of oil on the road.
    /// </summary>
    [Serializable]
    public class OilModifier : ModifierEnvironment
    {
        public OilModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.OIL;
        }
    }
}
