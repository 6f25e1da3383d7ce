using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// One HUD monitor (a screen of the simulator): the screens and popups shown on it are its children; it shows a
    /// background (the main monitor's or the others') and the product logo.
    /// </summary>
    public class HUDMonitor : MonoBehaviour
    {
        /// <summary>Position of the monitor in the GUI root, before the user's offset.</summary>
        public Vector3 m_localPosition;
        /// <summary>Offset of position the user set in the monitor settings.</summary>
        public Vector3 m_offsetPosition;
        /// <summary>Offset of scale the user set in the monitor settings.</summary>
        public Vector3 m_offsetScale;

        [SerializeField]
        private GameObject m_activeBackground = null;
        [SerializeField]
        private GameObject m_passiveBackground = null;
        [SerializeField]
        private Image m_logo = null;

        public int Id { get; set; }

        public BackgroundStates BackgroundState { get; private set; } = BackgroundStates.Blank;

        public Sprite Logo { get; private set; }

        public string BackgroundMaterialName { get; private set; }

        public void setBackground(BackgroundStates state)
        {
            BackgroundState = state;

            if (m_activeBackground != null)
                m_activeBackground.SetActive(state == BackgroundStates.Active);

            if (m_passiveBackground != null)
                m_passiveBackground.SetActive(state == BackgroundStates.Passive);
        }

        public void setLogo(Sprite logo)
        {
            Logo = logo;

            if (m_logo != null)
                m_logo.sprite = logo;
        }

        public void ActivateBackgroundLayers(string materialName)
        {
            BackgroundMaterialName = materialName;
        }
    }
}
