/*
 * References six child images for a forklift control view: one image for each of two forklift
 * models, and one each for lift, tilt, side shift and forward shift input.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_LP_ForkController : AbstractHComponentDescriptor
    {
        /// <summary>
        /// The first two fields each hold one vehicle model's image; the other four hold input
        /// images.
        /// </summary>
        [BoxGroup("Fork Controller Outsourcing UI"), LabelText("Toyota"), ChildGameObjectsOnly] public Image Toyota8FGVehicle;
        [BoxGroup("Fork Controller Outsourcing UI"), LabelText("S-Forklift"), ChildGameObjectsOnly] public Image StillFMX20Vehicle;
        [BoxGroup("Fork Controller Outsourcing UI"), LabelText("Lift Input"), ChildGameObjectsOnly] public Image LiftInput;
        [BoxGroup("Fork Controller Outsourcing UI"), LabelText("TiltInput"), ChildGameObjectsOnly] public Image TiltInput;
        [BoxGroup("Fork Controller Outsourcing UI"), LabelText("Side Shift"), ChildGameObjectsOnly] public Image SideShifter;
        [BoxGroup("Fork Controller Outsourcing UI"), LabelText("Foward Shift"), ChildGameObjectsOnly] public Image ForwardShifter;
    }
}
