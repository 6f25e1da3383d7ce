/*
 * HUD screen contract that is stackable and tracks selectable objects. InitializeScreen,
 * ShowScreen with data and HideScreen manage its visibility, components register with it and are
 * shown or hidden by ID, and it reports its monitor index and background choices.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public interface IHScreen : IScreenHasSelectableObject, IStackable
	{
		GameObject defaultSelectedObjectInScreen { get; }

		bool DebugMode { get; set; }

		bool IsVRScreen { get; }
		
		bool StaticScreen { get; set; }

		void InitializeScreen();

		void ShowScreen (object screenData);
		
		void HideScreen();

		bool MustShowMonitorBackground();
		
		string GetMaterialBackgroundName();
		
		void RegisterComponent(IHComponent component);

		int GetMonitorIndexForThisScreen();
		
		void ShowComponent(string id);
		
		void HideComponent(string id);

	}
}
