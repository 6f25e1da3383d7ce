using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    /// <summary>
    /// A category of the instructor panel (wind, weather, traffic, spawn...). Each category says whether the product
    /// or the vehicle has it (CheckCategoryAvailability); one not available is shown without its button and options.
    /// The options show the state of the simulator (ToggleVisualActivation) without sending anything back.
    /// </summary>
    public abstract class InstructorHComponent : AbstractHComponent
    {
        private bool _available = true;

        protected bool Available
        {
            get { return _available; }
            set { _available = value; }
        }

        public override void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor)
        {
            base.InitializeComponent(screen, descriptor);
            CheckCategoryAvailability();
        }

        public override void ShowComponent(object screenData)
        {
            base.ShowComponent(screenData);

            if (!Available)
            {
                HideCategory();
            }
        }

        /// <summary>
        /// Sets Available for the product and vehicle; a category is available unless it says otherwise.
        /// </summary>
        protected virtual void CheckCategoryAvailability()
        {
            Available = true;
        }

        /// <summary>
        /// Shows an option on or off: a toggle is switched without raising its change (nothing is sent to the
        /// simulator), any other selectable has its graphic lit or dimmed.
        /// </summary>
        protected void ToggleVisualActivation(Selectable selectable, bool active)
        {
            if (selectable == null)
            {
                return;
            }

            Toggle toggle = selectable as Toggle;
            if (toggle != null)
            {
                toggle.SetIsOnWithoutNotify(active);
                return;
            }

            if (selectable.targetGraphic != null)
            {
                Color color = selectable.targetGraphic.color;
                color.a = active ? 1f : 0.5f;
                selectable.targetGraphic.color = color;
            }
        }

        private void HideCategory()
        {
            AbstractHComponentDescriptor descriptor = ComponentDescriptor as AbstractHComponentDescriptor;
            if (descriptor == null)
            {
                return;
            }

            AbstractHComponentDescriptor.InstructorCategoryComponent category = descriptor.CategoryComponent;
            if (category.CategoryButton != null)
            {
                category.CategoryButton.gameObject.SetActive(false);
            }

            if (category.OpeningSprite != null)
            {
                category.OpeningSprite.gameObject.SetActive(false);
            }

            if (category.CategoryOptions != null)
            {
                foreach (GameObject option in category.CategoryOptions)
                {
                    if (option != null)
                    {
                        option.SetActive(false);
                    }
                }
            }
        }
    }
}
