/*
 * Holds a screen's first selectable GameObject and last selected GameObject, both settable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public interface IScreenHasSelectableObject
	{
		GameObject firstSelectableObject {get; set; }

		GameObject lastSelectedObject { get; set; }
	}
}
