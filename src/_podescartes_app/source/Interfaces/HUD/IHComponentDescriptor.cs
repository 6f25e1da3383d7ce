/*
 * Describes a HUD component's root panel and category, and holds its selected and previously
 * selected GUI elements.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public interface IHComponentDescriptor
	{
		GameObject SelectedGUIElement { get; set; }
		
		GameObject PreviousGUIElement { get; set; }
		
		RectTransform RootPanel { get;}
		
		AbstractHComponentDescriptor.InstructorCategoryComponent CategoryComponent { get;}
	}

}
