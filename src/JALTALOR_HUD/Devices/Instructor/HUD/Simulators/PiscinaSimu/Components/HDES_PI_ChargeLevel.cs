/*
 * Provides five required child selectables for preset charge levels in steps of 25 tons, from 0 to
 * 100. Each has its tonnage in its label and sits under the Pool title.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_PI_ChargeLevel : AbstractHComponentDescriptor
    {
        /// <summary>
        /// Field names carry the tonnage, so Charge25Button is the 25-ton option. A new level needs
        /// its own field here and an assignment in the inspector.
        /// </summary>
        [Title("Pool"), BoxGroup("ChargeLevel"), LabelText("0 Tons (On)"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable Charge00Button;
        [Title("Pool"), BoxGroup("ChargeLevel"), LabelText("25 Tons (On)"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable Charge25Button;
        [Title("Pool"), BoxGroup("ChargeLevel"), LabelText("50 Tons (On)"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable Charge50Button;
        [Title("Pool"), BoxGroup("ChargeLevel"), LabelText("75 Tons (On)"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable Charge75Button;
        [Title("Pool"), BoxGroup("ChargeLevel"), LabelText("100 Tons (On)"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable Charge100Button;
    }
}
