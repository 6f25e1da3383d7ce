/*
 * Offers three required child selectables for low, medium and high charge viscosity, all in the
 * Pool box. The medium one is named MidViscositySelectable.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_PI_ChargeViscosity : AbstractHComponentDescriptor
    {
        [BoxGroup("Pool"), LabelText("Low Viscoisty"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable LowViscositySelectable;
        [BoxGroup("Pool"), LabelText("Medium Viscoisty"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable MidViscositySelectable;
        [BoxGroup("Pool"), LabelText("High Viscoisty"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable HighViscositySelectable;
    }
}
