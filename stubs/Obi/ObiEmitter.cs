// Stand-in for Obi's ObiEmitter: a pool of NumParticles particles; EmitParticle activates the next one at the shape's next distribution point, setting life[] = lifespan; particles whose life is set to 0 are killed on the next KillDeadParticles() (OnKillParticle is raised). No simulation.
using System;
using UnityEngine;

namespace Obi
{
    public class ObiEmitter : ObiActor
    {
        public class ObiParticleEventArgs : EventArgs
        {
            public int index;

            public ObiParticleEventArgs(int index)
            {
                this.index = index;
            }
        }

        public int numParticles = 1000;
        public float lifespan = 4f;
        public float speed = 0.25f;

        private ObiEmitterMaterial _emitterMaterial;
        private float[] _life;
        private int _activeParticles;
        private int _nextDistributionPoint;

        public event EventHandler<ObiParticleEventArgs> OnKillParticle;

        public ObiEmitterMaterial EmitterMaterial
        {
            get { return _emitterMaterial; }
            set { _emitterMaterial = value; }
        }

        public int NumParticles { get { return numParticles; } }

        public int ActiveParticles { get { return _activeParticles; } }

        public float[] life
        {
            get
            {
                if (_life == null || _life.Length != numParticles) _life = new float[numParticles];
                return _life;
            }
        }

        private void EnsureAllocated()
        {
            if (Solver != null && particleIndices.Length == numParticles) return;
            if (Solver == null) Solver = GetComponent<ObiSolver>() ?? FindObjectOfType<ObiSolver>();
            if (Solver != null) particleIndices = Solver.AllocateParticles(this, numParticles);
            else particleIndices = new int[0];
        }

        public bool EmitParticle()
        {
            EnsureAllocated();
            if (_activeParticles >= numParticles || _activeParticles >= particleIndices.Length)
                return false;

            int index = _activeParticles++;
            life[index] = lifespan;

            ObiEmitterShape shape = GetComponent<ObiEmitterShape>();
            if (shape != null && shape.distribution.Count > 0)
            {
                var point = shape.distribution[_nextDistributionPoint++ % shape.distribution.Count];
                int solverIndex = particleIndices[index];
                Solver.positions[solverIndex] = transform.position + point.position;
                Solver.velocities[solverIndex] = point.velocity * speed;
                Solver.invMasses[solverIndex] = 1f;
            }
            else
            {
                int solverIndex = particleIndices[index];
                Solver.positions[solverIndex] = transform.position;
            }
            return true;
        }

        public override void PushDataToSolver(ParticleData data)
        {
            base.PushDataToSolver(data);
            _nextDistributionPoint = 0;
        }

        /// <summary>Kills every active particle whose life reached zero (swapping the last active one into its slot).</summary>
        public void KillDeadParticles()
        {
            for (int i = _activeParticles - 1; i >= 0; i--)
            {
                if (life[i] > 0) continue;
                int last = _activeParticles - 1;
                life[i] = life[last];
                life[last] = 0;
                if (particleIndices.Length > last)
                {
                    int tmp = particleIndices[i];
                    particleIndices[i] = particleIndices[last];
                    particleIndices[last] = tmp;
                }
                _activeParticles--;
                OnKillParticle?.Invoke(this, new ObiParticleEventArgs(i));
            }
        }
    }
}
