/*
 * Offers eight required child selectables in one Wind box: four strength levels (none, low,
 * moderate and high) and four directions (front, back, left and right).
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_PI_Wind : AbstractHComponentDescriptor
    {
        /// <summary>
        /// Strength and direction are two separate sets of four fields each.
        /// </summary>
        [BoxGroup("Wind"), LabelText("None"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable NoneLevelSelectable;
        [BoxGroup("Wind"), LabelText("Low"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable LowLevelSelectable;
        [BoxGroup("Wind"), LabelText("Moderate"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable ModerateLevelSelectable;
        [BoxGroup("Wind"), LabelText("High"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable HighLevelSelectable;
        [BoxGroup("Wind"), LabelText("Front"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable FrontDirectionSelectable;
        /// <summary>
        /// Written as Selectable, this is the same UnityEngine.UI type as its neighbours through
        /// the using directive.
        /// </summary>
        [BoxGroup("Wind"), LabelText("Back"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable BackDirectionSelectable;
        /// <summary>
        /// The inspector captions of this field and the next are Rigth and Left; code addresses
        /// them by field name.
        /// </summary>
        [BoxGroup("Wind"), LabelText("Rigth"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable LeftDirectionSelectable;
        [BoxGroup("Wind"), LabelText("Left"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable RightDirectionSelectable;
    }
}
