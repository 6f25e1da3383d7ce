/*
 * Holds required selectables for two driver-state settings: four breathalyzer levels from none to
 * high, and three tiredness levels. All seven share the Selectables box, and the regions group
 * them only in the source.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_PI_UserBehavior : AbstractHComponentDescriptor
    {
        #region Alcohol Test
        /// <summary>
        /// Breathalyzer levels: none, low, medium and high, one selectable each.
        /// </summary>
        [BoxGroup("Selectables"), LabelText("None Breathalyzer"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable NoneBreathalyzerSelectable;
        [BoxGroup("Selectables"), LabelText("Low Breathalyzer"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable LowBreathalyzerSelectable;
        [BoxGroup("Selectables"), LabelText("Medium Breathalyzer"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable MediumBreathalyzerSelectable;
        [BoxGroup("Selectables"), LabelText("High Breathalyzer"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable HighBreathalyzerSelectable;
        #endregion

        #region Tiredness
        /// <summary>
        /// Tiredness has none, medium and high only, so it has one step fewer than the breathalyzer
        /// set.
        /// </summary>
        [BoxGroup("Selectables"), LabelText("None Tiredness"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable NoneTirednessSelectable;
        [BoxGroup("Selectables"), LabelText("Medium Tiredness"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable MediumTirednessSelectable;
        [BoxGroup("Selectables"), LabelText("High Tiredness"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public UnityEngine.UI.Selectable HighTirednessSelectable;
        #endregion
    }
}
