/*
 * HUD component contract: InitializeComponent takes its parent screen and a descriptor,
 * ShowComponent (optionally with screen data) and HideComponent toggle it, and properties expose
 * its ID and bindings.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.Services;

namespace TellaDor.HUD
{
	public interface IHComponent
	{
		string ComponentID { get; }
		
		IHScreen ParentScreen { get; }
		
		IGUIService GUIService { get; }
		
		IHComponentDescriptor ComponentDescriptor { get; }

		object ScreenData { get; }
		
		void InitializeComponent(IHScreen screen, IHComponentDescriptor descriptor);

		void ShowComponent();

		void ShowComponent (object screenData);
		
		void HideComponent();
		
	}
}
