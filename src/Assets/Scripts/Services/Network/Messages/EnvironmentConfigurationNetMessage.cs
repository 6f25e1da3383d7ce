using System.Collections.Generic;
using TellaDor.Services.EnvironmentService;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// NetMessageType.ENVIRONMENT_CONFIGURATION (and its INITIALPRESET request): the environment of the exercise,
	/// with the state of the instructor's modifiers as two parallel lists.
	/// </summary>
	public class EnvironmentConfigurationNetMessage : BaseNetMessage
	{
		public EnvironmentParams.TDaytime Daytime;
		public EnvironmentParams.TWeather Weather;
		public EnvironmentParams.TIntensity Intensity;
		public EnvironmentParams.TIntensity IntensityWind;
		public EnvironmentParams.TDirection DirectionWind;
		public List<EnvironmentParams.TModifier> Modifiers = new List<EnvironmentParams.TModifier>();
		public List<bool> ModifiersState = new List<bool>();

		public EnvironmentConfigurationNetMessage()
		{
		}

		public EnvironmentConfigurationNetMessage(IEnvironmentConfiguration configuration)
		{
			Daytime = configuration.CurrentDaytime;
			Weather = configuration.CurrentWeather;
			Intensity = configuration.CurrentIntensity;
			IntensityWind = configuration.CurrentIntensityWind;
			DirectionWind = configuration.CurrentDirectionWind;
			foreach (KeyValuePair<EnvironmentParams.TModifier, bool> state in configuration.CurrentModifierEventsState)
			{
				Modifiers.Add(state.Key);
				ModifiersState.Add(state.Value);
			}
		}

		public Dictionary<EnvironmentParams.TModifier, bool> CurrentModifierEventsState
		{
			get
			{
				var states = new Dictionary<EnvironmentParams.TModifier, bool>();
				for (int i = 0; i < Modifiers.Count && i < ModifiersState.Count; i++)
				{
					states[Modifiers[i]] = ModifiersState[i];
				}
				return states;
			}
		}
	}
}
