/*
 * Four required child selectables for traffic intensity (none, few, medium and many) sit in one
 * box named Winver. The box name affects only the inspector layout.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_PI_TrafficIntensity : AbstractHComponentDescriptor
    {
        [BoxGroup("Winver"), LabelText("Zero Traffic"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable noneTrafficButton;
        [BoxGroup("Winver"), LabelText("Few Traffic"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable fewTrafficButton;
        [BoxGroup("Winver"), LabelText("Medium Traffic"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable mediumTrafficButton;
        [BoxGroup("Winver"), LabelText("Many Traffic"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable manyTrafficButton;
    }
}
