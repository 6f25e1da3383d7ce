/*
 * Base ScriptableObject for scenery settings, giving subclasses a shared log tag.
 */
using UnityEngine;

namespace TellaDor.Services.SceneryService {
	public class ScenerySetting : ScriptableObject, IScenerySetting {
		protected readonly string logTag = "EnvironmentService";
	}
}
