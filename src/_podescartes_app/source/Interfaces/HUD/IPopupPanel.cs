/*
 * Stackable popup panel: Show takes popup data and an optional string-to-bool callback, and Close
 * dismisses the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using TellaDor.Services;

namespace TellaDor.HUD
{
	public interface IPopupPanel : IStackable
	{
		GameObject firtSelectedObject { get; }

		IGUIService guiManager { get; set; }

		void Show(IPopupData data);

		void Show(IPopupData data, System.Func<string, bool> callback);

		void Close();
		
	}

}
