using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Truck panel speedometer: the needle the velocity drives.
    /// </summary>
    public class HDES_TP_Velocity : AbstractHComponentDescriptor
    {
        public AbstractHComponentDescriptor.Needle VelocityNeedle;
    }
}
