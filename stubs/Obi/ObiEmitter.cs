// Stand-in for Obi's ObiEmitter: a pool of NumParticles particles; EmitParticle activates the next one at the shape's next distribution point, setting life[] = lifespan; the solver's steps spend their life and move them; particles whose life reached 0 are killed on the next KillDeadParticles() (OnKillParticle is raised).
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

        /// <summary>The particles' radius from the material's resolution, 1 / (1000 · diameter³).</summary>
        public float ParticleRadius
        {
            get { return _emitterMaterial == null ? 0.05f : 0.5f * Mathf.Pow(1f / (1000f * _emitterMaterial.resolution), 1f / 3f); }
        }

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

        /// <summary>Kills every active particle whose life reached zero (swapping the last active one into its slot, and
        /// telling the solver which slot of the emitter each of the two particles is now in).</summary>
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
                    if (Solver != null)
                    {
                        Solver.particleToActor[particleIndices[i]] = new ObiSolver.ParticleInActor(this, i);
                        Solver.particleToActor[particleIndices[last]] = new ObiSolver.ParticleInActor(this, last);
                    }
                }
                _activeParticles--;
                OnKillParticle?.Invoke(this, new ObiParticleEventArgs(i));
            }
        }
    }
}
