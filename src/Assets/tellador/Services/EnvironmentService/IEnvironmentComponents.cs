using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// The environment's objects of the scene: the environment events (dust cloud...) and the deformable snow
    /// surface, made by Initialize under the environment service.
    /// </summary>
    public interface IEnvironmentComponents
    {
        event System.Action OnReady;

        bool IsReady { get; }

        void Initialize(Transform transform);

        DustCloudEnvironment DustCloudEnvironment { get; }

        IDeformableSurfaceEnvironment DeformableSurfaceEnvironment { get; }

        GameObject EnvEvents { get; }

        /// <summary>
        /// The graphic vehicle (instructor, replay) whose wheels leave tracks on the deformable surface.
        /// </summary>
        void SetGraphicVehicle(GameObject vehicle);
    }
}
