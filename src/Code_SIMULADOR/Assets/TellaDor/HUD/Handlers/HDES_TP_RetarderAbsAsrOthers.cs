using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Truck panel indicators for ABS, ASR, ESP, retarder levels, hand brake, wiper, belt, doors and failures.
    /// </summary>
    public class HDES_TP_RetarderAbsAsrOthers : AbstractHComponentDescriptor
    {
        public Image HandBrake;
        public Image ASR;
        public Image ABS;
        public Image ESP;
        public Image ASREngaged;
        public Image ESPEngaged;
        public Image DifferentialLock;
        public Image StopRequestedCommon;
        public Image StopRequestedHandicapped;
        public Image TirePressure;
        public Image StabilitySensor;
        public Image Belt;
        public Image Wiper;
        public Image AdditionalInfoFrame;
        public Image ServiceBrake;
        public Image SteeringSystemFailure;
        public Image LockedDoors;
        public Image Puncture;
        public Image SuspensionFailure;
        public Image ClutchBroken;
        public Image WheelMisalingnment;
        public Image RetarderLogo;
        public Image[] RetarderLevels;
    }
}
