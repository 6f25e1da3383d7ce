using System;
using System.Collections.Generic;

namespace VehicleDatabase.DataModel
{
    /// <summary>
    /// The vehicle database read from its data file.
    /// </summary>
    [Serializable]
    public class UserData
    {
        public List<UserVehicle> userVehicles = new List<UserVehicle>();
    }
}
