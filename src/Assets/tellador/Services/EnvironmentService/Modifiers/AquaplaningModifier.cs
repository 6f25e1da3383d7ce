using System;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Preset of water on the road (aquaplaning).
    /// </summary>
    [Serializable]
    public class AquaplaningModifier : ModifierEnvironment
    {
        public AquaplaningModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.AQUAPLANING;
        }
    }
}
