// Stand-in for Unity's UI Selectable: the base of the UI controls the user can select and use (interactable state,
// navigation, the graphic it tints or the sprites it swaps, the pointer/selection/move events it answers, the
// state transition (normal/pressed/selected/disabled) subclasses draw in DoStateTransition).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IMoveHandler, IPointerDownHandler, IPointerUpHandler, ISelectHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        protected enum SelectionState { Normal, Highlighted, Pressed, Selected, Disabled }

        private bool m_Interactable = true;

        public bool interactable
        {
            get => m_Interactable;
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                DoStateTransition(value ? SelectionState.Normal : SelectionState.Disabled, false);
            }
        }

        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;

        public Navigation navigation { get; set; } = Navigation.defaultNavigation;
        public Graphic targetGraphic { get; set; }
        public Transition transition { get; set; } = Transition.ColorTint;
        public SpriteState spriteState { get; set; }

        // The graphic as an Image (null when it is another graphic), as in Unity.
        public Image image
        {
            get => targetGraphic as Image;
            set => targetGraphic = value;
        }

        public virtual bool IsInteractable() => m_Interactable;

        public virtual void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        // A move selects the neighbour the navigation names for that direction (if any, active and interactable).
        public virtual void OnMove(AxisEventData eventData)
        {
            Selectable next = null;
            switch (eventData.moveDir)
            {
                case MoveDirection.Left: next = navigation.selectOnLeft; break;
                case MoveDirection.Right: next = navigation.selectOnRight; break;
                case MoveDirection.Up: next = navigation.selectOnUp; break;
                case MoveDirection.Down: next = navigation.selectOnDown; break;
            }

            if (next != null && next.isActiveAndEnabled && next.IsInteractable()) next.Select();
        }

        // A press selects the control (when it is interactable).
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (!IsInteractable()) return;
            Select();
            DoStateTransition(SelectionState.Pressed, false);
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (IsInteractable()) DoStateTransition(SelectionState.Selected, false);
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            if (IsInteractable()) DoStateTransition(SelectionState.Selected, false);
        }

        // Draws the state (tint, sprite or animation); nothing is drawn here, subclasses may draw it themselves.
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }
    }
}
