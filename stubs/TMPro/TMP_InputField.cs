// Stand-in for TextMesh Pro's TMP_InputField: an editable text raising onValueChanged when it changes and onEndEdit
// when the edition ends (DeactivateInputField).
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        [System.Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [System.Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        private string m_Text = string.Empty;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public TMP_Text textComponent { get; set; }

        public string text
        {
            get => m_Text;
            set
            {
                string input = value ?? string.Empty;
                if (m_Text == input) return;
                m_Text = input;
                if (textComponent != null) textComponent.text = input;
                onValueChanged.Invoke(input);
            }
        }

        public void DeactivateInputField() => onEndEdit.Invoke(m_Text);
    }
}
