using System;
using TellaDor.Services;
using TellaDor.Vehicles;

namespace VehicleDynamics
{
    /// <summary>
    /// Scene service that spawns the trainee's vehicle (and its trailers) and hands it out to the rest of the simulator;
    /// enumerating it yields the main vehicle, then its trailers front to back.
    /// </summary>
    public interface IVehicleService : ISceneService, System.Collections.Generic.IEnumerable<IUserVehicle>
    {
        /// <summary>Raised when a (re)spawn of the vehicle starts.</summary>
        event Action OnStartSpawn;

        /// <summary>Raised when a (re)spawn of the vehicle has finished.</summary>
        event Action OnCompletedSpawn;

        /// <summary>Raised on another station (instructor) when the trainee's vehicle appears on the network.</summary>
        event Action OnRemoteVehicle;

        /// <summary>The vehicle the trainee drives (the tractor when there are trailers).</summary>
        IUserVehicle MainVehicle { get; }

        /// <summary>Trailers hitched behind the main vehicle, front to back (empty when none).</summary>
        IUserVehicle[] Trailers { get; }

        /// <summary>Last vehicle of the train: the last trailer, or the main vehicle when there are no trailers.</summary>
        IUserVehicle LastVehicle { get; }

        /// <summary>The trainee's vehicle seen from another station; null until OnRemoteVehicle.</summary>
        IRemoteVehicleHelper RemoteMotorVehicle { get; }

        /// <summary>Database static info of the vehicle this station spawned (menu key, HUD data and options, telemetry and statistics filters).</summary>
        VehicleDatabase.UserVehicleHelper StaticInfo { get; }

        /// <summary>Database static info of the trainee's vehicle seen from another station (instructor); null until OnRemoteVehicle.</summary>
        VehicleDatabase.UserVehicleHelper RemoteStaticInfo { get; }

        /// <summary>Calls back once the vehicle is ready: at once if it already is, else when it becomes ready.</summary>
        void SubscribeVehicleReady(Action onVehicleReady);
    }
}
