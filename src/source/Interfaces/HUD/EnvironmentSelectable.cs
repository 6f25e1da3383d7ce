/*
 * Serializable pairing of a UI Selectable with a weather value, so Unity can store both fields.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TellaDor.Services;

namespace TellaDor.HUD
{
	[Serializable]
	public struct EnvironmentSelectable
	{
		[SerializeField]
		public Selectable component;
		[SerializeField]
		public Services.EnvironmentService.EnvironmentParams.TWeather weather;
	}

}
