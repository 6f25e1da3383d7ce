using System;
using TellaDor.HUD;
using UnityEngine;

namespace TellaDor.Services {
	public interface IGameObjectCreationService : ISceneService {
		/// <summary>
		/// Local, network and replay creations raise separate events, so subscribe to each one
		/// needed.
		/// </summary>
		event Action<GameObject> OnGameObjectCreation;
		event Action<GameObject> OnNetGameObjectCreation;

		event Action<GameObject> OnReplayGameObjectSpawn;

		bool IsEntityAvailable (string entityName);

		void LoadEntity (string entityName);

		/// <summary>
		/// GetEntity delivers the object through a callback, unlike Create, which returns it.
		/// </summary>
		void GetEntity (string entityName, Action<GameObject> onLoad);


		/// <summary>
		/// Creates an entity, using an existing original game object as its base
		/// </summary>
		/// <returns>The instance created</returns>
		/// <param name="entityname">Name of the entity as found in the bundle manifest</param>
		GameObject Create (string entityname);

		/// <summary>
		/// Creates an entity using a prefab as its base
		/// </summary>
		/// <param name="prefab"></param>
		/// <returns></returns>
		GameObject Create (GameObject prefab);
		
		/// <summary>
		/// SafeCreate and NetCreate also hand back the instance through a callback instead of
		/// returning it. NetCreate starts from a prefab and SafeCreate from an entity name.
		/// </summary>
		void SafeCreate (string entityName, Action<GameObject> onLoad);
		void NetCreate (GameObject prefab, Action<GameObject> onNetSpawn);

		/// <summary>
		/// Destroys directly a game object
		/// </summary>
		/// <param name="goToDestroy">The game object to be destroyed</param>
		void Destroy (GameObject goToDestroy);
		
		/// <summary>
		/// Destroys directly a game object after some time
		/// </summary>
		/// <param name="goToDestroy">The game object to be destroyed</param>
		/// <param name="time">Time to destroy in seconds</param>
		void Destroy (GameObject goToDestroy, float time);
		
		/// <summary>
		/// Releases round the instantiated object.
		/// </summary>
		/// <param name="go">Instantiated object to be released.</param>
		void Release (GameObject go);
	}
}
