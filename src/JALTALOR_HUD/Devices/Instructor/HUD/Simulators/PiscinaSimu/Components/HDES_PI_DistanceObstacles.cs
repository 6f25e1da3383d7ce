/*
 * Holds three required child selectables, one per obstacle distance setting (difficult, immediate
 * and easy), grouped in the Exercises box.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_PI_DistanceObstacles : AbstractHComponentDescriptor
    {
        [BoxGroup("Exercises"), LabelText("Difficult Distance"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable difficultDistanceButton;
        [BoxGroup("Exercises"), LabelText("Immediate Distance"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable immediateDistanceButton;
        [BoxGroup("Exercises"), LabelText("Easy Distance"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable easyDistanceButton;
    }
}
