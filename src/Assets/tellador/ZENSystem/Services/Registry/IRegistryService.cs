using UnityEngine;

namespace TellaDor.Services.Registry {
	/// <summary>
	/// Lists of the scene objects (and prefabs) marked with a RegistrableIdentity for network, replay or
	/// Training Manager use; the Training Manager finds the prefab of a saved asset or entity by its GUID.
	/// </summary>
	public interface IRegistryService : IGlobalService {
		/// <summary>
		/// The registered GameObject of the list of that type whose RegistrableIdentity has this GUID (null when none).
		/// </summary>
		GameObject GetGameObjectByGUID(string guid, RegistryType type);
	}
}
