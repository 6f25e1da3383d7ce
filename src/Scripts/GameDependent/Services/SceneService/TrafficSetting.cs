/*
 * A serializable scenery setting that holds traffic vehicle ids paired with integer proportions.
 * The list lives in a private serialized field and is exposed by reference through VehiclesIds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VehicleFactory;

/// <summary>
/// Traffic setting, serializable for the .ex
/// </summary>
[Serializable]
public class TrafficSetting : TellaDor.Services.SceneryService.ScenerySetting {

    [Serializable]
    public class AIVehicleProportion {
        public TrafficVehicleInfo.Id Id;
        /// <summary>
        /// Range limits each single entry to 0–100 in the inspector; the limit on the sum that the
        /// tooltip states is not checked by this class.
        /// </summary>
        [Tooltip("La suma de las proporciones no debe superar 100")]
        [Range(0, 100)]
        public int Proportion;
    }

    /// <summary>
    /// Returns the stored list itself, so changes that callers make to it change the setting.
    /// </summary>
    public List<AIVehicleProportion> VehiclesIds {
        get {
            return _vehiclesIds;
        }
    }

    [SerializeField]
    private List<AIVehicleProportion> _vehiclesIds = new List<AIVehicleProportion>();
}
