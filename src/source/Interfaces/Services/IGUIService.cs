/*
 * Central HUD contract that shows and hides messages, opens and closes popups, switches screens by
 * trigger string, and builds UI elements, atlases, animation definitions, screens and prefabs. The
 * ShowPopup overloads combine popup data with an optional prefab key, a string-to-bool signal
 * callback and a POPUP_CLOSE_MODE for popups already stacked. Each overload returns an
 * IPopupPanel. The contract also exposes an event hub, the monitors, the current screen and VR
 * state.
 */
using TellaDor.QUAVIVEL;
using TellaDor.HUD;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
	public interface IGUIService : IGlobalService, IDisposable
	{

		IEventHUB EventHUB { get;}

		List<HUDMonitor> GetMonitors { get; }

		IHScreen CurrentScreen {get;}



		void ShowMessage(IHUDMessage message);
		
		void ShowMessage(string message);
		
		void ShowMessage();
		
		void HideMessage();


		IPopupPanel ShowPopup(IPopupData data);

		IPopupPanel ShowPopup(IPopupData data, string prefabKey);

		IPopupPanel ShowPopup(IPopupData data, Func<string, bool> signalCallback);

		IPopupPanel ShowPopup(IPopupData data, string prefabKey, Func<string, bool> signalCallback);

		IPopupPanel ShowPopup(IPopupData data, POPUP_CLOSE_MODE closeStackedPopups);

		IPopupPanel ShowPopup(IPopupData data, string prefabKey, POPUP_CLOSE_MODE closeStackedPopups);

		IPopupPanel ShowPopup(IPopupData data, Func<string, bool> signalCallback, POPUP_CLOSE_MODE closeStackedPopups);

		IPopupPanel ShowPopup(IPopupData data, string prefabKey, Func<string, bool> signalCallback, POPUP_CLOSE_MODE closeStackedPopups);


		IPopupPanel ShowConfigurationNoAvailablePopup();



		void CloseAllPopups();

		void CloseLastPopup();


		/// <summary>
		/// Screen changes are driven by a trigger string; the overloads add screen data and then a
		/// signal callback of the same type as ShowPopup's.
		/// </summary>
		void ChangeScreen(string trigger);
		
		void ChangeScreen(string trigger, object screenData);
		
		void ChangeScreen(string trigger, object screenData, Func<string, bool> signalCallback);

		void EvaluatePopupSignal(string trigger);


		void Initialize(Action<bool, int, int, string> callback);
		
		void HideAllScreens();


		GameObject GetUIRoot();

		/// <summary>
		/// Returns an Atlas and also takes a callback that receives a UnityEngine.Object.
		/// </summary>
		Atlas GetAtlas(string keyName, Action<UnityEngine.Object> onAtlasReady);
		
		HUD.IAnimDefinition GetAnimationDefinition(string name);
		
		HUD.HWidget CreateHUDElement(string type, UnityEngine.GameObject parent);

		/// <summary>
		/// Lets a scene-level GUI service register with this global service.
		/// </summary>
		void SubscribeSceneGUI(ISceneGUIService sceneGuiService);

		GameObject CreateScreen(string prefabName);
		
		GameObject CreatePrefab(string prefabName);

		bool IsVRActive { get; }
		
	}
}
