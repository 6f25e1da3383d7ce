using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Truck panel led tachometer digits.
    /// </summary>
    public class HDES_TP_LedRPM : AbstractHComponentDescriptor
    {
        public AbstractHComponentDescriptor.LedLoeaderTachometer Tachometer;
    }
}
