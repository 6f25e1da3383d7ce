using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// Light panel water temperature and fuel bars with their icons and warning thresholds.
    /// </summary>
    public class HDES_LSP_WaterHeatAndFuel : AbstractHComponentDescriptor
    {
        public Image WaterTemperatureBar;
        public Image FuelBar;
        public Image WaterIcon;
        public Image FuelIcon;
        public Image[] LabelImages;
        public float MaxWaterTemperature;
        public float WaterWarningTemperature;
        public float FuelWarningLevel;
    }
}
