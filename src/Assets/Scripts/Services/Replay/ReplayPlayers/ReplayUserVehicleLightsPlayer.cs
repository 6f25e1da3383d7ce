using System;
using UnityEngine;

namespace TellaDor.Services.Replay
{
    /// <summary>
    /// The lights of the replayed user vehicle, as VehicleLightsSync gives them on the instructor's station: it tells
    /// when the dipped beam, the full beam and the front fog lights are switched (a DataBusObject of the light's key
    /// and its state).
    /// </summary>
    public class ReplayUserVehicleLightsPlayer : MonoBehaviour
    {
        public event Action<DataBusObject> OnDipLights;

        public event Action<DataBusObject> OnBeamLights;

        public event Action<DataBusObject> OnFrontFogLights;
    }
}
