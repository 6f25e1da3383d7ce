namespace VehicleDynamics
{
    /// <summary>
    /// The physics side of a vehicle: its subsystems (engine, gearbox, brakes, cargo...) are handed out by interface.
    /// </summary>
    public interface IVehicle
    {
        IVehicleTransform VehicleTransform { get; }

        IVehicleRigidbody VehicleRigidbody { get; }

        IVehicleSizeQuery VehicleSizeQuery { get; }

        IWheels Wheels { get; }

        bool IsReady();

        void Init();

        void RefreshInternalDependencies();

        void OnStartSpawn();

        void OnFinishSpawn();

        float TheoricalBrakingDistanceInMeters();

        float MaxSpeedInKilometersPerHour();

        T GetInteriorComponent<T>() where T : class;

        bool HasInteriorComponent<T>() where T : class;

        bool TryGetInteriorComponent<T>(out T component) where T : class;
    }
}
