// Stand-in for Obi's ObiEmitterMaterial: fluid material values (resolution, rest density); CommitChanges only counts commits.
using UnityEngine;

namespace Obi
{
    public class ObiEmitterMaterial : ScriptableObject
    {
        public float resolution = 1f;
        public float restDensity = 1000f;

        public int Commits { get; private set; }

        public void CommitChanges()
        {
            Commits++;
        }
    }
}
