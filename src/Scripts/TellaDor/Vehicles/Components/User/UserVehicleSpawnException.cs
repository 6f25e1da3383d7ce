/*
 * Exception for work done on a vehicle that is not spawned or ready; the default message points to
 * IsReady().
 */
using System;

namespace TellaDor.Vehicles
{
    public class UserVehicleSpawnException : Exception
    {
        public UserVehicleSpawnException() : base(NotReady()) { }
        public UserVehicleSpawnException(string msg) : base(msg) { }

        static string NotReady()
        {
            return "The vehicle is not spawned or is not ready. Use IsReady() to be sure";
        }
    }

}
