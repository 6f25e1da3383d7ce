using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Pickup panel failure indicators.
    /// </summary>
    public class HDES_PP_Failures : AbstractHComponentDescriptor
    {
        public Image OilFailure;
        public Image FuelFailure;
        public Image MotorPreheating;
        public Image OverHeatedMotor;
        public Image MotorFailure;
        public Image LightFailure;
        public Image Airbag;
    }
}
