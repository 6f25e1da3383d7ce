/*
 * Collects six device displays: an ArrayLedTimer for travel time, LedKilometer readouts for speed
 * and height, and Bar gauges for fuel, water temperature and battery status. Height reuses the
 * same LED type as speed.
 */
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_LP_BasicParameters : AbstractHComponentDescriptor
    {
        [BoxGroup("Display For Device"), LabelText("Array Time"), ChildGameObjectsOnly] public ArrayLedTimer TimeTravel;

        [BoxGroup("Display For Device"), LabelText("Speed"), ChildGameObjectsOnly] public LedKilometer Speed;

        [BoxGroup("Display For Device"), LabelText("Height"), ChildGameObjectsOnly] public LedKilometer Height;

        [BoxGroup("Display For Device"), LabelText("Fuel"), ChildGameObjectsOnly] public Bar Fuel;

        [BoxGroup("Display For Device"), LabelText("Temperature"), ChildGameObjectsOnly] public Bar WaterTemperature;

        [BoxGroup("Display For Device"), LabelText("Voltage"), ChildGameObjectsOnly] public Bar BatteryStatus;
    }
}
