/*
 * Holds the single message text of an interlude, chosen among this object's children.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_Interlude : AbstractHComponentDescriptor
    {
        [BoxGroup("Text Box Component Used In Interlude"), LabelText("Message Label Text"), ChildGameObjectsOnly] public UnityEngine.UI.Text messageLabel;
    }
}
