/*
 * Mirrors part of the instrument cluster: two LED gear displays, an LED speed display and a hand
 * brake image. The first field declares both the outer box and its centered subgroup, and the
 * other three nest into that subgroup.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using UnityEngine;

namespace TellaDor.HUD
{
    public class HDES_IG_InstructorPanel : AbstractHComponentDescriptor
    {
        [BoxGroup("Back Instrument Panel"), BoxGroup("Back Instrument Panel/Synced with driver", centerLabel: true), LabelText("Gears"), ChildGameObjectsOnly] public LedGear gears;
        [BoxGroup("Back Instrument Panel/Synced with driver"), LabelText("Little Gear"), ChildGameObjectsOnly] public LedGear littleGear;
        [BoxGroup("Back Instrument Panel/Synced with driver"), LabelText("Velocity"), ChildGameObjectsOnly] public LedKilometer velocity;
        [BoxGroup("Back Instrument Panel/Synced with driver"), LabelText("Hand Brake"), ChildGameObjectsOnly] public UnityEngine.UI.Image handBrake;
    }
}
