/*
 * Scenery asset that holds vegetation packages, density and draw-distance values for simulation
 * and VR, and a float value for each TIntensity level. The constructor seeds the dictionary with
 * one entry per level, set to 0. Keys are matched only by intensity through the custom comparer,
 * so the Id and expanded flag on a key never affect lookup.
 */
using Assets.tellador.CommonTools.Utils;
using AwesomeTechnologies.Vegetation.PersistentStorage;
using System;
using System.Collections.Generic;
using UnityEngine;
using TellaDor.Services.EnvironmentService;
using static TellaDor.Services.EnvironmentService.EnvironmentParams;

namespace TellaDor.Services.SceneryService {
	[Serializable]
	[CreateAssetMenu(fileName = "VegetationSetting.asset", menuName = "Vegetation Setting", order = 2000)]
	public class VegetationSetting : ScenerySetting {
		#region Classes

		[Serializable]
		public struct VegetationDensity {
			public float plantDensity;
			public float treeDensity;
			public float grassDensity;
		}

		[Serializable]
		public struct VegetationDistance {
			public float billboardDistance;
			public float treeDistance;
			public float vegetationDistance;
		}

		#endregion

		/* Offline */

		#region OFFLINE

		public TVegetation VegetationBasePackage;
		public PersistentVegetationStoragePackage PersistentVegetation;
		public VegetationDensity simulationDensity;
		public VegetationDensity vrDensity;
		/// <summary>
		/// This is a single extra distance; the setting alone does not show where it is applied.
		/// </summary>
		public float extraDistanceForFullBeamLights;
		public VegetationDistance simulationDistance;
		public VegetationDistance vrDistance;
		public VegetationDistance simulationLowVisibilityDistance;
		public VegetationDistance vrLowVisibilityDistance;

		/// <summary>
		/// The field is declared as the nested concrete type so that the serializer can store it,
		/// while Setting exposes it as the generic base.
		/// </summary>
		[SerializeField, HideInInspector] private SerializeDictionary _setting = new SerializeDictionary();
		public SerializeDictionary<VegetationKey, float> Setting {
			get { return _setting; }
		}

		/// <summary>
		/// Keys are built by casting indices 0 to n-1 to TIntensity. They line up with the enum
		/// members only if its values run from zero without gaps. Existing keys are left as they
		/// are.
		/// </summary>
		public VegetationSetting() {
			for (int i = 0; i < Enum.GetNames(typeof(TIntensity)).Length; i++) {
				var key = new VegetationKey((TIntensity)i);
				if (Setting.ContainsKey(key) == false) {
					Setting.Add(key, 0);
				}
			}
		}

		[Serializable]
		public class SerializeDictionary : SerializeDictionary<VegetationKey, float> {
			public SerializeDictionary() : base(new VegetationKey.EqualityComparer()) { }
		}

		[Serializable]
		public class VegetationKey {
			[SerializeField] private string _id;
			[SerializeField] private TIntensity _intensity;
			[SerializeField] private bool _isExpanded;

			/// <summary>
			/// The parameterless constructor takes Id from the default intensity, the enum's zero
			/// value.
			/// </summary>
			public VegetationKey() {
				this._id = _intensity.ToString();
			}

			public VegetationKey(TIntensity daytime) {
				ChangeKey(daytime);
			}

			public string Id {
				get { return this._id; }
			}

			public TIntensity Intensity {
				get { return this._intensity; }
				set { this._intensity = value; }
			}

			public bool IsExpanded {
				get { return this._isExpanded; }
				set { this._isExpanded = value; }
			}

			/// <summary>
			/// This updates Id and Intensity together, so the name shown always matches the value
			/// compared.
			/// </summary>
			public void ChangeKey(TIntensity value) {
				this._id = value.ToString();
				this._intensity = value;
			}

			/// <summary>
			/// Two keys are equal when their intensities match, and the hash is the intensity as an
			/// int, so equal keys always hash alike.
			/// </summary>
			public class EqualityComparer : IEqualityComparer<VegetationKey> {
				public bool Equals(VegetationKey x, VegetationKey y) {
					return x == y || x.Intensity == y.Intensity;
				}

				public int GetHashCode(VegetationKey obj) {
					return (int)obj.Intensity;
				}
			}
		}

		#endregion
	}
}
