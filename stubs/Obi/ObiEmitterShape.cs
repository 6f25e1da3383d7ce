// Stand-in for Obi's ObiEmitterShape: the list of spawn points (position, velocity, color) an emitter uses.
using System.Collections.Generic;
using UnityEngine;

namespace Obi
{
    public abstract class ObiEmitterShape : MonoBehaviour
    {
        public struct DistributionPoint
        {
            public Vector3 position;
            public Vector3 velocity;
            public Color color;

            public DistributionPoint(Vector3 position, Vector3 velocity, Color color)
            {
                this.position = position;
                this.velocity = velocity;
                this.color = color;
            }
        }

        public Color color = Color.white;
        public List<DistributionPoint> distribution = new List<DistributionPoint>();

        private ObiEmitter _emitter;

        public ObiEmitter Emitter
        {
            get { return _emitter; }
            set { _emitter = value; }
        }
    }
}
