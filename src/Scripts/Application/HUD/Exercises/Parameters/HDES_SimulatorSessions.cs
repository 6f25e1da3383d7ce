using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_SimulatorSessions : AbstractHComponentDescriptor
    {
        public VerticalLayoutGroup Grid;
        public Button LocalReplayButton;
    }
}
