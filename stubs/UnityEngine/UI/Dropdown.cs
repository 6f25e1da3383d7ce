// Stand-in for Unity's UI Dropdown: a list of options and the index chosen, raising onValueChanged when it changes.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Dropdown : Selectable
    {
        [System.Serializable]
        public class OptionData
        {
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
            public OptionData(Sprite image) { this.image = image; }
            public OptionData(string text, Sprite image) { this.text = text; this.image = image; }

            public string text { get; set; }
            public Sprite image { get; set; }
        }

        [System.Serializable]
        public class DropdownEvent : UnityEvent<int> { }

        private int m_Value;

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public Text captionText { get; set; }

        public int value
        {
            get => m_Value;
            set => Set(value, true);
        }

        public void SetValueWithoutNotify(int input) => Set(input, false);

        public void AddOptions(List<string> options) { foreach (var o in options) this.options.Add(new OptionData(o)); }
        public void AddOptions(List<OptionData> options) => this.options.AddRange(options);
        public void ClearOptions() { options.Clear(); m_Value = 0; RefreshShownValue(); }

        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = m_Value >= 0 && m_Value < options.Count ? options[m_Value].text : string.Empty;
        }

        private void Set(int input, bool notify)
        {
            int clamped = options.Count == 0 ? 0 : Mathf.Clamp(input, 0, options.Count - 1);
            if (m_Value == clamped) return;
            m_Value = clamped;
            RefreshShownValue();
            if (notify) onValueChanged.Invoke(clamped);
        }

        // A copy (Instantiate) starts with no listeners added in code, as in Unity.
        internal override Object CloneObject()
        {
            var copy = (Dropdown)base.CloneObject();
            copy.onValueChanged = new DropdownEvent();
            copy.options = new List<OptionData>(options);
            return copy;
        }
    }
}
