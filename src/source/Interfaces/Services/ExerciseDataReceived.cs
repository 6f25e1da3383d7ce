/*
 * Callback type that delivers an exercise configuration with its string parameter map.
 */
using System.Collections.Generic;

namespace TellaDor.Services
{
	public delegate void ExerciseDataReceived(IExerciseConfiguration exerciseConfiguration, Dictionary<string, string> exerciseParams);
}
