// Stand-in for Vehicle Physics Pro's UI SetableSlider: a gauge slider whose value (0 .. 1) fills its image.
using UnityEngine;
using UnityEngine.UI;

namespace VehiclePhysics.UI
{
    public class SetableSlider : MonoBehaviour
    {
        public Image image;

        float m_value;

        public float value
        {
            get => m_value;
            set
            {
                m_value = Mathf.Clamp01(value);
                if (image != null) image.fillAmount = m_value;
            }
        }
    }
}
