using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Truck panel tachometer: the rpm needle and the led bar lit from startNumberRPMAnimation up to the needle's maximum.
    /// </summary>
    public class HDES_TP_RPM : AbstractHComponentDescriptor
    {
        public AbstractHComponentDescriptor.Needle RPMNeedle;
        public Image[] RPMBar;
        public float startNumberRPMAnimation;
    }
}
