/*
 * Exposes a single child canvas group used to show or hide telemetry.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_PI_Telemetry : AbstractHComponentDescriptor
    {
        [BoxGroup("Main Group of Elements"), LabelText("Telemetry Canvas Group"), ChildGameObjectsOnly] public UnityEngine.CanvasGroup TelemetryCanvasGroup;
    }
}
