// Stand-in for Unity's UI InputField: an editable text raising onValueChanged when it changes and onEndEdit when
// the edition ends (DeactivateInputField).
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [System.Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        [System.Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        private string m_Text = string.Empty;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public Text textComponent { get; set; }
        public Graphic placeholder { get; set; }
        public int characterLimit { get; set; }
        public bool isFocused { get; private set; }

        public string text
        {
            get => m_Text;
            set => Set(value, true);
        }

        public void SetTextWithoutNotify(string input) => Set(input, false);

        private void Set(string input, bool notify)
        {
            string value = input ?? string.Empty;
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (m_Text == value) return;
            m_Text = value;
            if (textComponent != null) textComponent.text = value;
            if (notify) onValueChanged.Invoke(value);
        }

        public void ActivateInputField() => isFocused = true;

        public void DeactivateInputField()
        {
            if (!isFocused) return;
            isFocused = false;
            onEndEdit.Invoke(m_Text);
        }

        // A copy (Instantiate) starts with no listeners added in code, as in Unity, and keeps the persistent calls.
        internal override Object CloneObject()
        {
            var copy = (InputField)base.CloneObject();
            copy.onValueChanged = new OnChangeEvent();
            copy.onValueChanged.KeepPersistentCalls(onValueChanged);
            copy.onEndEdit = new SubmitEvent();
            copy.onEndEdit.KeepPersistentCalls(onEndEdit);
            return copy;
        }
    }
}
