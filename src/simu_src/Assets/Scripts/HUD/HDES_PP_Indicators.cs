using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Pickup panel indicators: driving aids, failures, transfer case, locks, wheels and trip texts.
    /// </summary>
    public class HDES_PP_Indicators : AbstractHComponentDescriptor
    {
        public Image HandBrake;
        public Image ASR;
        public Image ABS;
        public Image ESP;
        public Image ASREngaged;
        public Image ESPEngaged;
        public Image Differential;
        public Image Block1;
        public Image Block2;
        public Image TirePressure;
        public Image StabilitySensor;
        public Image Belt;
        public Image Puncture;
        public Image SuspensionFailure;
        public Image ClutchBroken;
        public Image WheelMisalingnment;
        public Image Transfer2H;
        public Image Transfer4H;
        public Image Transfer4L;
        public Image WheelFL;
        public Image WheelFR;
        public Image WheelBL;
        public Image WheelBR;
        public AbstractHComponentDescriptor.LedLitres CurrentFuelConsumption;
        public AbstractHComponentDescriptor.LedLitres AverageFuelConsumption;
        public Text Km;
        public Text PartialKm;
    }
}
