using System.Collections.Generic;
using VehicleDatabase;
using VehicleFactory;

namespace TellaDor.Services
{
    /// <summary>
    /// Global service with the vehicles a trainee can pick from the menu (their static info) and the prefab pieces
    /// the vehicle factory builds them from.
    /// </summary>
    public interface IVehicleDatabaseService : IGlobalService
    {
        /// <summary>The vehicles of the database offered by the menu.</summary>
        List<UserVehicleHelper> UserVehicles { get; }

        /// <summary>Prefab pieces of the user vehicles, motor vehicles and trailers.</summary>
        VehiclePiecesCollection PiecesCollection { get; }

        /// <summary>The vehicle of a menu key (the VEHICLE_TYPE value), or null when the menu offers none.</summary>
        UserVehicleHelper GetByMenuKey(string menuKey);

        /// <summary>The vehicle of a database id, or null when the menu offers none.</summary>
        UserVehicleHelper GetById(int id);

        /// <summary>Menu key of the database vehicle with that id.</summary>
        string GetMenuKeyFromId(int id);
    }
}
