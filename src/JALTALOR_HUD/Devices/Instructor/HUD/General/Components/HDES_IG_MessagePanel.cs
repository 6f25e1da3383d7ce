/*
 * Gives the vertical layout group that stacks message panels, and the prefab for a single message
 * panel, which AssetList limits to one prefab folder.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_IG_MessagePanel : AbstractHComponentDescriptor
    {
        [BoxGroup("Main Group of Elements"), LabelText("Layout of Message Panels"), ChildGameObjectsOnly] public UnityEngine.UI.VerticalLayoutGroup verticalLayout;
        [BoxGroup("Data When selected MainPanel Component"), LabelText("Message Panel Prefab"), AssetList(Path = "Prefabs/Devices/Instructor/IG/Messages"), HideReferenceObjectPicker, HideLabel] public GameObject messagePanelPrefab;
    }
}
