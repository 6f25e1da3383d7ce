/*
 * Holds four required selectables for snow thickness levels. Field names carry 0, 15, 30 and 40,
 * while the inspector captions show no thickness, 50%, 100% and 150%; code refers to the field
 * names.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_PI_SnowThickness : AbstractHComponentDescriptor
    {
        [BoxGroup("Selectables"), LabelText("No Thickness Button"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable SnowThickness0Selectable;
        [BoxGroup("Selectables"), LabelText("50% Thickness Button"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable SnowThickness15Selectable;
        [BoxGroup("Selectables"), LabelText("100% Thickness Button"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable SnowThickness30Selectable;
        [BoxGroup("Selectables"), LabelText("150% Thickness Button"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable SnowThickness40Selectable;
    }
}
