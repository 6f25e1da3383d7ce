using System;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// Preset of the icy adherence (tires with little grip).
    /// </summary>
    [Serializable]
    public class IcyAdherentModifier : ModifierEnvironment
    {
        public IcyAdherentModifier()
        {
            _modifierType = EnvironmentParams.TModifiers.ICY_ADHERENCE;
        }
    }
}
