using System.Collections.Generic;

namespace VehicleFactory
{
    /// <summary>The factories of the user vehicle now spawned: its motor vehicle, its trailers (front to back) and the shared pieces.</summary>
    public interface IVehicleFactoryService
    {
        UserVehicleFactory UserVehicleFactory { get; }

        MotorVehicleFactory MotorVehicleFactory { get; }

        List<TrailerFactory> TrailerFactories { get; }
    }
}
