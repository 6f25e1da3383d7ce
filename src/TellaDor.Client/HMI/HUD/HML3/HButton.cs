using TellaDor.QUAVIVEL;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace TellaDor.HUD
{
    /// <summary>
    /// A HUD button widget: a click or a submit runs ProcessOnClick, getting the selection runs ProcessOnSelect
    /// (a button usually publishes what it stands for on the event hub), a move goes to the navigation neighbour.
    /// Nothing runs while the widget or its UI button is not usable.
    /// </summary>
    public abstract class HButton : HWidget, IPointerClickHandler, ISubmitHandler, ISelectHandler, IMoveHandler
    {
        [InjectOptional]
        protected IEventHUB eventHUB;

        public Text ButtonTitle;

        public abstract void ProcessOnClick();

        public virtual void ProcessOnSelect()
        {
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsUsable())
            {
                ProcessOnClick();
            }
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            if (IsUsable())
            {
                ProcessOnClick();
            }
        }

        public virtual void OnSelect(BaseEventData eventData)
        {
            if (IsUsable())
            {
                ProcessOnSelect();
            }
        }

        public virtual void OnMove(AxisEventData eventData)
        {
            Selectable selectable = GetComponent<Selectable>();
            if (selectable != null && !ReferenceEquals(selectable, this))
            {
                selectable.OnMove(eventData);
            }
        }

        private bool IsUsable()
        {
            return isActiveAndEnabled && (UIButtonComponent == null || UIButtonComponent.IsInteractable());
        }
    }
}
