using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Truck panel speed limiter and cruise control icons with their target speed digits.
    /// </summary>
    public class HDES_TP_OnboardTechnology : AbstractHComponentDescriptor
    {
        public Image LimiterImage;
        public Image CruiseControlImage;
        public Image TempomatArtImage;
        public AbstractHComponentDescriptor.LedKilometer LimiterSpeed;
        public AbstractHComponentDescriptor.LedKilometer CruiseControlSpeed;
    }
}
