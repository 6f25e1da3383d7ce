using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Truck panel light indicators, blinkers and the day/night backgrounds of the central panel.
    /// </summary>
    public class HDES_TP_Lights : AbstractHComponentDescriptor
    {
        public Image BeamLights;
        public Image FullBeamLights;
        public Image FrontFogLights;
        public Image RearFogLights;
        public Image PositionLights;
        public Image Warning;
        public Image LeftBlinker;
        public Image RightBlinker;
        public Image lightsFailure;
        public Image DayBackground;
        public Image NightBackground;
        public Image CentralPanelBus;
        public Image CentralPanelTruck;
    }
}
