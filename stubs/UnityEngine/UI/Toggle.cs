// Stand-in for Unity's UI Toggle: an on/off Selectable that raises onValueChanged when isOn changes (a toggle of
// a ToggleGroup switches the others of the group off; the only lit toggle of an active group that allows no switch-off
// stays on, and tells its value again); a left click (or submit) while active and interactable switches it.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        private bool m_IsOn;
        private ToggleGroup m_Group;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public Graphic graphic { get; set; }

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                if (m_Group != null) m_Group.UnregisterToggle(this);
                m_Group = value;
                if (m_Group != null) m_Group.RegisterToggle(this);
            }
        }

        public bool isOn
        {
            get => m_IsOn;
            set => Set(value, true);
        }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            InternalToggle();
        }

        public virtual void OnSubmit(BaseEventData eventData) => InternalToggle();

        private void InternalToggle()
        {
            if (isActiveAndEnabled && IsInteractable()) isOn = !isOn;
        }

        private void Set(bool value, bool notify)
        {
            if (m_IsOn == value) return;
            m_IsOn = value;
            if (!value && m_Group != null && m_Group.isActiveAndEnabled && IsActive() && !m_Group.allowSwitchOff && !m_Group.AnyTogglesOn()) m_IsOn = true;
            if (value && m_Group != null) m_Group.NotifyToggleOn(this);
            if (notify) onValueChanged.Invoke(m_IsOn);
        }

        // A copy (Instantiate) starts with no listeners added in code, as in Unity.
        internal override Object CloneObject()
        {
            var copy = (Toggle)base.CloneObject();
            copy.onValueChanged = new ToggleEvent();
            return copy;
        }
    }
}
