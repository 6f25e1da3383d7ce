/*
 * Holds a status text, an information object and the PlayVLC component of a camera stream view,
 * all three required children.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{

    public class HDES_PI_CamStreaming : AbstractHComponentDescriptor
    {
        [BoxGroup("Camera Streaming"), LabelText("Info Text"), ChildGameObjectsOnly, Required] public Text infoText;
        [BoxGroup("Camera Streaming"), LabelText("Information GO"), ChildGameObjectsOnly, Required] public GameObject infoGO;

        [BoxGroup("Camera Streaming"), LabelText("Play VLC"), ChildGameObjectsOnly, Required] public PlayVLC PlayVlc;
    }
}
