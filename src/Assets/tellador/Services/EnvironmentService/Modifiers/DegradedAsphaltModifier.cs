using System;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Preset of the degraded asphalt.
    /// </summary>
    [Serializable]
    public class DegradedAsphaltModifier : ModifierEnvironment
    {
        public DegradedAsphaltModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.DEGRADED_ASPHALT;
        }
    }
}
