// Stand-in for Obi's ObiActor: a set of particles living in an ObiSolver (solver indices in particleIndices).
using UnityEngine;

namespace Obi
{
    public class ObiActor : MonoBehaviour
    {
        public int[] particleIndices = new int[0];

        public ObiSolver Solver { get; protected set; }

        /// <summary>Stand-in: data is shared directly with the solver arrays, so pushing only records the request.</summary>
        public virtual void PushDataToSolver(ParticleData data)
        {
            LastPushedData = data;
        }

        public ParticleData LastPushedData { get; private set; }
    }
}
