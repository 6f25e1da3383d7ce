using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Light panel weather and time of day icons: the sprite of each weather and day time index.
    /// </summary>
    public class HDES_LSP_WeatherAndDayTime : AbstractHComponentDescriptor
    {
        public Image CurrentDayTimeImage;
        public Image CurrentWeatherImage;
        public Sprite[] DayTimeImages;
        public Sprite[] WeatherImages;
    }
}
