/*
 * Carries only a title text, chosen from children, for a general panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{       
    public class HDES_PI_GeneralPanel : AbstractHComponentDescriptor
    {
        [BoxGroup("Title"), LabelText("General Panel Title"), ChildGameObjectsOnly] public Text Title;
    }
}
