/*
 * Holds a required enable button and a required disable button for instructor collision, as two
 * separate selectables, not one toggle.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_PI_InstructorCollision : AbstractHComponentDescriptor
    {
        [BoxGroup("Instructor Collision "), LabelText("Enable Button"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable EnableButton;
        [BoxGroup("Instructor Collision "), LabelText("Disable Button"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable DisableButton;
    }
}
