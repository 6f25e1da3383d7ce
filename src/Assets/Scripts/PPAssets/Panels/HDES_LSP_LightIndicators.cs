using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Light panel indicators: warning, seat belt, parking brake, battery, engine and slow speed mode.
    /// </summary>
    public class HDES_LSP_LightIndicators : AbstractHComponentDescriptor
    {
        public Image Warning;
        public Image SeatBelt;
        public Image ParkingBreak;
        public Image Battery;
        public Image MotorFailure;
        public Image HighTemperature;
        public Image OilPressure;
        public Image SlowSpeedMode;
    }
}
