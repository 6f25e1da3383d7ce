/*
 * Describes one message entry: an icon image and a message text, both chosen among this object's
 * children.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_IG_MessagePanelPrefab : AbstractHComponentDescriptor
    {
        [BoxGroup("Main Group of Elements"), LabelText("Message Panel Icon"), ChildGameObjectsOnly] public UnityEngine.UI.Image icon;
        [BoxGroup("Main Group of Elements"), LabelText("Message of the panel"), ChildGameObjectsOnly] public UnityEngine.UI.Text message;
    }
}
