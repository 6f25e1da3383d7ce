/*
 * Pairs a required restore button with a list of failure buttons, both of type
 * BreakdownSelectable. Dragging is disabled in the list drawer, so items cannot be reordered by
 * dragging in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_PI_Failure : AbstractHComponentDescriptor
    {
        [BoxGroup("On Failures"), LabelText("Restore Button Selectable"), ChildGameObjectsOnly, Required, HideReferenceObjectPicker] public BreakdownSelectable restoreButton;

        [BoxGroup("On Failures"), LabelText("Failure Buttons"), ListDrawerSettings(DraggableItems = false), ChildGameObjectsOnly] public List<BreakdownSelectable> BreakdownSelectables;
    }
}
