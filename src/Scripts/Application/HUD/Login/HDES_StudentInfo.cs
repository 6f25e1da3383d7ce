using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_StudentInfo : AbstractHComponentDescriptor
    {
        public Image background;
        public Text studentName;
        public Text age;
        public Text gender;
        public Text CPF;
        public Text zip;
        public Image texturePhoto;
    }
}
