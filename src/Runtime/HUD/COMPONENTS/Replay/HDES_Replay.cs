using UnityEngine.UI;
using Sirenix.OdinInspector;

namespace TellaDor.HUD
{
    public class HDES_Replay : AbstractHComponentDescriptor
    {
        [BoxGroup("Replay"), LabelText("Replay Position Slider"), ChildGameObjectsOnly, Required] public HSlider slider;
        [BoxGroup("Replay"), LabelText("Play Button"), ChildGameObjectsOnly, Required] public HClickButton playButton;
        [BoxGroup("Replay"), LabelText("Pause Button"), ChildGameObjectsOnly, Required] public HClickButton pauseButton;
        [BoxGroup("Replay"), LabelText("Replay Time Text"), ChildGameObjectsOnly, Required] public Text replayTime;
    }
}
