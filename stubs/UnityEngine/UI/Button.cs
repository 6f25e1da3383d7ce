// Stand-in for Unity's UI Button: a Selectable that raises onClick when it is pressed while active and interactable.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get => m_OnClick;
            set => m_OnClick = value;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData != null && eventData.button != PointerEventData.InputButton.Left) return;
            Press();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            Press();
        }

        // A copy (Instantiate) starts with no listeners added in code, as in Unity: it keeps the persistent calls alone.
        internal override Object CloneObject()
        {
            var copy = (Button)base.CloneObject();
            copy.m_OnClick = new ButtonClickedEvent();
            copy.m_OnClick.KeepPersistentCalls(m_OnClick);
            return copy;
        }

        // A press does nothing when the button is not active or not interactable.
        private void Press()
        {
            if (!IsActive() || !IsInteractable()) return;
            m_OnClick.Invoke();
        }
    }
}
