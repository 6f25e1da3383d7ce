/*
 * References LED displays for the gear, a second little gear, speed and revolutions, plus a
 * retarder text and a retarder canvas group. All six sit in one foldout passed true for expanded.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using UnityEngine;

namespace TellaDor.HUD
{
    public class HDES_IG_ObserverPanel : AbstractHComponentDescriptor
    {

        [FoldoutGroup("Main Elements", true), ShowInInspector] public LedGear gears;
        [FoldoutGroup("Main Elements", true), ShowInInspector] public LedGear littleGear;
        [FoldoutGroup("Main Elements", true), ShowInInspector] public LedKilometer velocity;
        [FoldoutGroup("Main Elements", true), ShowInInspector] public LedLoeaderTachometer rpm;
        [FoldoutGroup("Main Elements", true), ShowInInspector] public Text RetarderText;
        [FoldoutGroup("Main Elements", true), ShowInInspector] public CanvasGroup RetarderCanvas;
    }
}
