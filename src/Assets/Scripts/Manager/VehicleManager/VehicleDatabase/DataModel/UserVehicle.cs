using System;
using System.Collections.Generic;

namespace VehicleDatabase.DataModel
{
    /// <summary>
    /// A vehicle of the database: its id (that of its piece collections), its menu key (the VEHICLE_TYPE value) and name,
    /// the trailers it tows, and the serialized data of
    /// its static-info assets (HUD data, HUD configuration parameters, telemetry and statistics filters) by name.
    /// </summary>
    [Serializable]
    public class UserVehicle
    {
        public int id;
        public string key;
        public string name;
        public bool bus;

        /// <summary>Ids of the trailer piece collections the vehicle tows, front to back (none for a rigid vehicle).</summary>
        public List<int> trailers = new List<int>();

        /// <summary>JSON of each asset of the vehicle, by the asset's name in the data file.</summary>
        [NonSerialized] public Dictionary<string, string> assets = new Dictionary<string, string>();
    }
}
