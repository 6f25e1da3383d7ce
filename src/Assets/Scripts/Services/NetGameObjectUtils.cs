using UnityEngine;
using UnityEngine.Networking;

namespace TellaDor.Services
{
	public static class NetGameObjectUtils
	{
		/// <summary>
		/// The object is networked (it has a NetworkIdentity).
		/// </summary>
		public static bool IsNetGameObject(GameObject go)
		{
			return ObjectUtil.IsNotNull(go) && ObjectUtil.IsNotNull(go.GetComponent<NetworkIdentity>());
		}

		/// <summary>
		/// The object is networked and is spawned at run time from a prefab (it is not placed in a scene, so it
		/// has no scene id): the clients need its prefab registered.
		/// </summary>
		public static bool IsRuntimeNetObject(GameObject go)
		{
			if (!IsNetGameObject(go))
				return false;
			return go.GetComponent<NetworkIdentity>().sceneId.IsEmpty();
		}
	}
}
