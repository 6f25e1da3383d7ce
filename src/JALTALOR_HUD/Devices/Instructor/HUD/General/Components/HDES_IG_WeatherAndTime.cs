/*
 * References two child images, one for the weather icon and one for the time-of-day icon, grouped
 * under a single inspector box.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_IG_WeatherAndTime : AbstractHComponentDescriptor
    {

        [BoxGroup("Data When selected IG weather-time Panel"), LabelText("Weather Icon"), ChildGameObjectsOnly] public Image weatherIcon;
        [BoxGroup("Data When selected IG weather-time Panel"), LabelText("Time Icon"), ChildGameObjectsOnly] public Image timeIcon;

    }
}
