using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The deformable snow surfaces of the scene: their snow thickness (an environment event when it changes),
    /// the vehicle that leaves tracks on them and the camera that renders the tracks.
    /// </summary>
    public interface IDeformableSurfaceEnvironment : IEnvironmentEvent
    {
        /// <summary>
        /// The surfaces are set up (the camera that renders them exists).
        /// </summary>
        event System.Action OnDSReady;

        ThicknessSnowMode ThicknessSnowDefault { get; set; }

        Camera AdditionalCamera { get; }

        /// <summary>
        /// The graphic vehicle of the instructor or the replay that leaves the tracks.
        /// </summary>
        void SetReplayVehicle(GameObject vehicle);
    }
}
