using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Truck panel fuel and engine temperature needles.
    /// </summary>
    public class HDES_TP_Gasoline : AbstractHComponentDescriptor
    {
        public AbstractHComponentDescriptor.Needle FuelNeedle;
        public AbstractHComponentDescriptor.Needle EngineTemperatureNeedle;
    }
}
