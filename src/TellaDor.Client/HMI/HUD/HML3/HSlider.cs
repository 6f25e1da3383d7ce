/*
 * Slider that raises OnClick when the left pointer button goes down and OnChangeValue when it
 * comes up, ignoring other buttons. Neither override calls the base Slider method, so Slider's own
 * press and release handling does not run here.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HSlider : Slider
    {
        public event Action OnClick;

        public event Action OnChangeValue;

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            if (OnClick != null)
            {
                OnClick();
            }
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            if (OnChangeValue != null)
            {
                OnChangeValue();
            }
        }
    }
}
