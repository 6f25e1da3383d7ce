using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The states the renderer interpolates between: one per received particle batch.
/// </summary>
public partial class ParticleDataRenderer
{
    private InterpolationPackage FromPackage;
    private InterpolationPackage ToPackage;
    private Queue<InterpolationData[]> dataQueue;

    /// <summary>Where one particle is in a batch, and whether it is alive in it.</summary>
    public struct InterpolationData
    {
        public Vector3 position;
        public Quaternion rotation;
        public bool isAlive;
    }

    /// <summary>A received batch of particles with the time stamp it was taken at.</summary>
    public struct InterpolationPackage
    {
        public InterpolationData[] InterpolationData;
        public float TimeStamp;

        public InterpolationPackage(InterpolationData[] interpolationData, float timeStamp)
        {
            InterpolationData = interpolationData;
            TimeStamp = timeStamp;
        }
    }
}
