/*
 * Implements IEnvironmentComponents with no behaviour: both methods do nothing, IsReady stays
 * false, the component properties stay null and OnReady is never raised.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.EnvironmentService
{
    public class DebugEnvironmentComponents : IEnvironmentComponents
    {
        public event System.Action OnReady;

        public bool IsReady { get; }
        public void Initialize(Transform transform)
        {
        }

        public DustCloudEnvironment DustCloudEnvironment { get; }
        public IDeformableSurfaceEnvironment DeformableSurfaceEnvironment { get; }
        public GameObject EnvEvents { get; }

        public void SetGraphicVehicle(GameObject vehicle)
        {
        }
    }
}
