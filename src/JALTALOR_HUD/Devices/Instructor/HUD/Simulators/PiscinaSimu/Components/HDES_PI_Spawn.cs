/*
 * Keeps a list of spawn point buttons that cannot be dragged to reorder, plus separate forward and
 * back spawn buttons, all in a Spawn Buttons box inside Spawn Points.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_PI_Spawn : AbstractHComponentDescriptor
    {
        
        /// <summary>
        /// This first field declares both boxes, which lets the two fields after it name only the
        /// nested path.
        /// </summary>
        [BoxGroup("Spawn Points"), BoxGroup("Spawn Points/Spawn Buttons"), ListDrawerSettings(DraggableItems = false), ChildGameObjectsOnly, HideReferenceObjectPicker] public List<Selectable> SpawnButtons;
        [BoxGroup("Spawn Points/Spawn Buttons"), LabelText("Spawn Forward Selectable"), ChildGameObjectsOnly] public Selectable SpawnFrontSelectable;

        [BoxGroup("Spawn Points/Spawn Buttons"), LabelText("Spawn Back Selectable"), ChildGameObjectsOnly] public Selectable SpawnBackSelectable;
    }
}
