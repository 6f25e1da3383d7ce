using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    /// <summary>
    /// A bridge between the environment service and what renders the environment (the sky and weather system):
    /// it gets ready on its own and then shows the daytime and weather it is given.
    /// </summary>
    public interface IEnvironmentBridgeManager
    {
        bool IsBridgeReady { get; }

        void SetInit(Transform transform);

        void Apply(EnvironmentParams.TDaytime daytime);

        void Apply(EnvironmentParams.TWeather weather, EnvironmentParams.TIntensity intensity);

        void SetActive(bool isOn);
    }
}
