using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Truck panel gearbox elements: transmission mode icons and the big and little gear digits.
    /// </summary>
    public class HDES_TP_Gear : AbstractHComponentDescriptor
    {
        public Image Automatic;
        public Image Manual;
        public Image Secuencial;
        public AbstractHComponentDescriptor.LedGear BigGear;
        public AbstractHComponentDescriptor.LedGear LittleGear;
    }
}
