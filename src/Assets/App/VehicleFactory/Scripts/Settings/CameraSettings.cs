using System;

namespace VehicleFactory
{
    /// <summary>
    /// Camera settings of a vehicle built by the factory. The driving cameras and camera behaviours themselves come
    /// from the vehicle database (UserVehicleHelper); nothing in the vehicle code reads this type's contents.
    /// </summary>
    [Serializable]
    public class CameraSettings
    {
    }
}
