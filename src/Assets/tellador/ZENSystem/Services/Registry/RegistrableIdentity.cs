/*
 * Marks a GameObject with a GUID and the list of registries it belongs to. Two identities are
 * equal when their GUIDs match. Adding a type removes duplicates, so each type appears at most
 * once, and HasAll checks that every type except None is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace TellaDor.Services.Registry {
	/// <summary>
	/// ExecuteInEditMode makes Awake run in the editor too, so InstanceID is set there as well.
	/// </summary>
	[ExecuteInEditMode, DisallowMultipleComponent]
	public class RegistrableIdentity : MonoBehaviour, IEquatable<RegistrableIdentity> {
		[SerializeField]
		public string GUID;
		[SerializeField]
		public int InstanceID;

		public string RegistrableID {
			get { return GUID; }
		}

		[SerializeField]
		public List<RegistryType> Types = new List<RegistryType>();

		public bool Equals(RegistrableIdentity other) {
			if (other == null) {
				return false;
			}
			return RegistrableID == other.RegistrableID;
		}

		public bool IsRegistredOnType(RegistryType type) {
			return Types.Contains(type);
		}

		/// <summary>
		/// After adding, RemoveRepeated runs. Adding a type that is already present moves it to the
		/// end of the list instead of leaving two entries.
		/// </summary>
		public void AddRegistryType(RegistryType type, bool checkNet = true) {
			Types.Add(type);
			RemoveRepeated();
		}

		public void RemoveRegistryType(RegistryType type) {
			Types.Remove(type);
		}

		void Awake() {
			InstanceID = GetHashCode();
		}

		/// <summary>
		/// For any type found more than once, every copy is removed and one is added back at the
		/// end: [Network, Replay, Network] becomes [Replay, Network].
		/// </summary>
		private void RemoveRepeated() {
			foreach (RegistryType type in System.Enum.GetValues(typeof(RegistryType))) {
				if (Types.Count(v => v == type) > 1) {
					Types.RemoveAll(v => v == type);
					Types.Add(type);
				}
			}
		}

		/// <summary>
		/// This returns true only when every RegistryType value except None is in Types; an empty
		/// list returns false unless None is the only value.
		/// </summary>
		public bool HasAll() {
			var types = EnumUtils.GetValues<RegistryType>().ToList();
			types.Remove(RegistryType.None);
			foreach (var required in types) {
				var has = false;
				foreach (RegistryType current in Types) {
					if (current == required) {
						has = true;
					}
				}
				if (has == false) { 
					return false;
				}
			}
			return true;
		}
	}
}
