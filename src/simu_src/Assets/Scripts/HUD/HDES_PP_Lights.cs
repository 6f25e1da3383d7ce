using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Pickup panel light indicators and blinkers.
    /// </summary>
    public class HDES_PP_Lights : AbstractHComponentDescriptor
    {
        public Image BeamLights;
        public Image FullBeamLights;
        public Image FrontFogLights;
        public Image RearFogLights;
        public Image PositionLights;
        public Image Warning;
        public Image LeftBlinker;
        public Image RightBlinker;
    }
}
