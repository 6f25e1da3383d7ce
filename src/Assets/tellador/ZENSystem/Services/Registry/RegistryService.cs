/*
 * Keeps three lists of GameObjects, one each for network, replay and training-manager
 * registration. Each object's RegistrableIdentity decides which lists it goes into. Add puts an
 * object into every list its identity names, with no duplicates in a list. Remove takes it out of
 * one list and destroys the identity once it has no types left. GlobalInitialization registers
 * every network-listed object as spawnable with the network service, then marks the service ready
 * and raises the ready event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

namespace TellaDor.Services.Registry {
	public class RegistryService : MonoBehaviour, IRegistryService {
		#region Injection

		[Zenject.Inject]
		private INetworkService netService;

		#endregion

		/// <summary>
		/// These lists are serialized, so their contents persist in the scene or prefab that holds
		/// this component.
		/// </summary>
		[SerializeField] public List<GameObject> NetworkRegistry = new List<GameObject>();
		[SerializeField] public List<GameObject> ReplayRegistry = new List<GameObject>();
		[SerializeField] public List<GameObject> TrainingManagerRegistry = new List<GameObject>();

		#region Registry

		public string ServiceName {
			get { return GetType().ToString(); }
		}

		public bool IsServiceReady { get; private set; }

		public event ServiceReady OnServiceReady;
		public event ServiceInitializationFailed OnServiceFailed;

		public void GlobalInitialization() {
			ApplyToNet();
			IsServiceReady = true;
			if (OnServiceReady != null) {
				OnServiceReady.Invoke(this);
			}
		}

		/// <summary>
		/// A GameObject with no RegistrableIdentity reaches the identity overload as null and gives
		/// false.
		/// </summary>
		public bool Add(GameObject identity) {
			if (identity == null) {
				return false;
			}
			return Add(identity.GetComponent<RegistrableIdentity>());
		}

		/// <summary>
		/// The identity is added if missing and tagged with the type before registering, so this
		/// overload works on any GameObject.
		/// </summary>
		public bool Add(GameObject identity, RegistryType type) {
			var registrableIdentity = GameObjectUtils.GetOrAddComponent<RegistrableIdentity>(identity);
			registrableIdentity.AddRegistryType(type);
			return Add(registrableIdentity);
		}

		/// <summary>
		/// This returns true if the object was newly added to at least one list. It returns false
		/// when it was already in every matching list or has no matching type.
		/// </summary>
		public bool Add(RegistrableIdentity identity) {
			if (ObjectUtil.IsNull(identity)) {
				return false;
			}

			bool state = false;

			if (identity.IsRegistredOnType(RegistryType.Network)) {
				state |= Register(NetworkRegistry, identity.gameObject);
			}
			if (identity.IsRegistredOnType(RegistryType.Replay)) {
				state |= Register(ReplayRegistry, identity.gameObject);
			}
			if (identity.IsRegistredOnType(RegistryType.TrainingManager)) {
				state |= Register(TrainingManagerRegistry, identity.gameObject);
			}

			return state;
		}

		private bool Register(List<GameObject> listToAdd, GameObject goToAdd) {
			if (listToAdd.Contains(goToAdd)) {
				return false;
			}
			listToAdd.Add(goToAdd);
			return true;
		}

		public void Remove(GameObject value, RegistryType type) {
			Remove(value.GetComponent<RegistrableIdentity>(), type);
		}

		/// <summary>
		/// The identity loses the type even when the object was not in that list. Once no types
		/// remain, the component is destroyed at once, and passing true allows this for prefab
		/// assets too.
		/// </summary>
		public void Remove(RegistrableIdentity value, RegistryType type) {
			if (type == RegistryType.Network) {
				NetworkRegistry.Remove(value.gameObject);
			}
			if (type == RegistryType.Replay) {
				ReplayRegistry.Remove(value.gameObject);
			}
			if (type == RegistryType.TrainingManager) {
				TrainingManagerRegistry.Remove(value.gameObject);
			}
			value.RemoveRegistryType(type);

			if (value.Types.Count == 0) {
				DestroyImmediate(value, true);
			}
		}

		/// <summary>
		/// None, or any type without a list, returns null, as does a GUID that is not found.
		/// </summary>
		public GameObject GetGameObjectByGUID(string guid, RegistryType type) {
			if (type == RegistryType.Network) {
				return GetGameObjectByGUIDFromList(NetworkRegistry, guid);
			}
			if (type == RegistryType.Replay) {
				return GetGameObjectByGUIDFromList(ReplayRegistry, guid);
			}
			if (type == RegistryType.TrainingManager) {
				return GetGameObjectByGUIDFromList(TrainingManagerRegistry, guid);
			}
			return null;
		}

		/// <summary>
		/// Every entry must still carry a RegistrableIdentity; CleanNulls removes destroyed entries
		/// first.
		/// </summary>
		private GameObject GetGameObjectByGUIDFromList(List<GameObject> list, string guid) {
			return list.FirstOrDefault(go => go.GetComponent<RegistrableIdentity>().GUID == guid);
		}

		public void ClearRegister() {
			NetworkRegistry.Clear();
			ReplayRegistry.Clear();
			TrainingManagerRegistry.Clear();
		}

		public void CleanNulls() {
			CollectionUtils.RemoveAllNulls(NetworkRegistry);
			CollectionUtils.RemoveAllNulls(ReplayRegistry);
			CollectionUtils.RemoveAllNulls(TrainingManagerRegistry);
		}

		public void AddRange(List<RegistrableIdentity> listToRegister) {
			foreach (RegistrableIdentity identity in listToRegister) {
				Add(identity);
			}
		}
		#endregion

		#region Build

		/// <summary>
		/// This only hands objects to the network service; GlobalInitialization calls it before the
		/// service reports ready.
		/// </summary>
		public void ApplyToNet() {
			foreach (GameObject go in NetworkRegistry) {
				netService.RegisterSpawnableObject(go);
			}
		}

		/// <summary>
		/// This returns the component on the prefab asset loaded from Resources, not on an instance
		/// in the scene.
		/// </summary>
		public static RegistryService GetRegistry() {
			return Resources.Load<GameObject>("RegistryService").GetComponent<RegistryService>();
		}
		#endregion
	}
}
