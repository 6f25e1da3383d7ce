using System;
using System.Collections.Generic;

namespace VehicleDatabase.DataModel
{
    /// <summary>
    /// A vehicle of the database: its id, its menu key (the VEHICLE_TYPE value) and name, and the serialized data of
    /// its static-info assets (HUD data, HUD configuration parameters, telemetry and statistics filters) by name.
    /// </summary>
    [Serializable]
    public class UserVehicle
    {
        public int id;
        public string key;
        public string name;
        public bool bus;

        /// <summary>JSON of each asset of the vehicle, by the asset's name in the data file.</summary>
        [NonSerialized] public Dictionary<string, string> assets = new Dictionary<string, string>();
    }
}
