/*
 * Lays out nine required child selectables for where a charge sits, three per axis. Longitudinal
 * offers front, center and back; vertical offers top, bottom and uniform; lateral offers right,
 * left and center. Each field names its own box, so the inspector shows nine separate boxes under
 * the Pool title.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_PI_ChargePosition : AbstractHComponentDescriptor
    {
        /// <summary>
        /// Longitudinal options. Because every box name differs, Odin draws these three apart, not
        /// as one group.
        /// </summary>
        [Title("Pool"), BoxGroup("Longitud (Frontal)"), LabelText("Frontal"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable LongitudinalChargeFrontalButton;
        [Title("Pool"), BoxGroup("Longitud (Centro)"), LabelText("Centro"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable LongitudinalChargeCenterButton;
        [Title("Pool"), BoxGroup("Longitud (Fondo)"), LabelText("Fondo"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable LongitudinalChargeBackButton;

        /// <summary>
        /// Vertical options. Besides top and bottom there is a uniform choice, so the axis has
        /// three states, not two.
        /// </summary>
        [Title("Pool"), BoxGroup("Vertical (Top)"), LabelText("Arriba"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable VerticalChargeTopButton;
        [Title("Pool"), BoxGroup("Vertical (Bottom)"), LabelText("Abajo"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable VerticalChargeBottomButton;
        [Title("Pool"), BoxGroup("Vertical (Uniform)"), LabelText("Unifome"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable VerticalChargeUniformButton;

        /// <summary>
        /// Lateral options. LateralChargeCenterButton is a different field from
        /// LongitudinalChargeCenterButton, although both labels read Centro.
        /// </summary>
        [Title("Pool"), BoxGroup("Lateral (Right)"), LabelText("Derecha"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable LateralChargeRightButton;
        [Title("Pool"), BoxGroup("Lateral (Left)"), LabelText("Izquierda"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable LateralChargeLeftButton;
        [Title("Pool"), BoxGroup("Lateral (Center)"), LabelText("Centro"), Required, ChildGameObjectsOnly, HideReferenceObjectPicker] public Selectable LateralChargeCenterButton;
    }
}
