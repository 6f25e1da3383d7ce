using System.Collections.Generic;
using System.Linq;

namespace VehicleDatabase.DataModel
{
    public static class UserVehicleExtensions
    {
        /// <summary>The vehicle with that id, or null when there is none.</summary>
        public static UserVehicle GetById(this IEnumerable<UserVehicle> userVehicles, int id)
        {
            return userVehicles.FirstOrDefault(userVehicle => userVehicle.id == id);
        }
    }
}
