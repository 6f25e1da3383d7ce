/*
 * A UI Toggle that recolors every Graphic under its target graphic on each state change. The
 * target takes the state's color, and every other child graphic takes a paired color. Both colors
 * are scaled by the color multiplier and set directly with no fade. Only the ColorTint transition
 * is accepted, and any other transition throws while the object is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiImageToggle : UnityEngine.UI.Toggle
{
	private Graphic[] m_graphics;
	protected Graphic[] Graphics {
		get {
			if (m_graphics == null) {
				// The list is collected once and cached. GetComponentsInChildren includes the
				// target graphic's own Graphic, which ColorTween tells apart by reference.
				m_graphics = targetGraphic.transform.GetComponentsInChildren<Graphic> ();
			}
			return m_graphics;
		}
	}

	protected override void DoStateTransition (SelectionState state, bool instant)
	{
		Color color;
		Color invertedColor;
		switch (state) {
		case SelectionState.Normal:
			color = colors.normalColor;
			invertedColor = colors.highlightedColor;
			break;
		case SelectionState.Highlighted:
			color = colors.highlightedColor;
			invertedColor = colors.normalColor;
			break;
		// Pressed pairs pressedColor with highlightedColor, and Disabled uses disabledColor for
		// the target and the others alike.
		case SelectionState.Pressed:
			color = colors.pressedColor;
			invertedColor = colors.highlightedColor;
			break;
		case SelectionState.Disabled:
			color = colors.disabledColor;
			invertedColor = colors.disabledColor;
			break;
		default:
			color = Color.black;
			invertedColor = Color.black;
			break;
		}
		if (gameObject.activeInHierarchy) {
			switch (transition) {
			case Transition.ColorTint:
				ColorTween (color * colors.colorMultiplier, invertedColor * colors.colorMultiplier, instant);
				break;			
			default:
				throw new System.NotSupportedException ();
			}
		}
	}

	void ColorTween (Color targetColor, Color invertedTargetColor, bool instant)
	{
		if (targetGraphic == null)
			return;

		foreach (var graphic in Graphics) {
			if (graphic == targetGraphic) {
				graphic.color = targetColor;
			} else {
				graphic.color = invertedTargetColor;
			}
		}
	}
}
