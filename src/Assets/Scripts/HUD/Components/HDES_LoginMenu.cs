using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_LoginMenu : AbstractHComponentDescriptor
    {
        public Button loginButton;
        public Button configurationButton;
        public Button updateButton;
        public Text warningTitle;
        public Text statusInfoDownload;
    }
}
