using System;
using UnityEngine;

namespace TellaDor.Services
{
	/// <summary>
	/// Global input contract keyed by int action ids. It polls buttons (held, down, up, pressed
	/// time and timed-press variants) and axes, and lists the axis and button action ids. Callers
	/// subscribe or unsubscribe InputEventData callbacks per action for axis, press and release.
	/// </summary>
	public interface IInputService : IGlobalService, Zenject.IInitializable
	{

		int[] GetActionAxis();

		int[] GetActionButtons();


		bool GetAnyButton();
		
		bool GetButton(int actionButton);
		
		bool GetButtonUp(int actionButton);
		
		bool GetButtonDown(int actionButton);

		float GetButtonTimePressed(int actionButton);
		
		/// <summary>
		/// Takes both a time and a maxTime, while the other timed-press queries take a single
		/// pressed time.
		/// </summary>
		bool GetButtonTimedPressUp(int actionId, float time, float maxTime);
		
		bool GetButtonTimedPressDown(int actionId, float pressedTime);

		bool GetButtonTimedPress(int actionId, float pressedTime);


		float GetAxis (int actionAxis);


		void SubscribeAxis(Action<InputEventData> callback, int action);
		
		void SubscribeButtonPressed(Action<InputEventData> callback, int action);

		void SubscribeButtonReleased(Action<InputEventData> callback, int action);


		void UnsubscribeAxis(Action<InputEventData> callback, int action);
		
		void UnsubscribeButtonPressed(Action<InputEventData> callback, int action);
		
		void UnsubscribeButtonReleased(Action<InputEventData> callback, int action);

	}
}
