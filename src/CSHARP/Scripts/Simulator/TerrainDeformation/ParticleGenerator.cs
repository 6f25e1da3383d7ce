using Obi;
using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// Queues spawn points in the emitter shape's distribution. The points become particles only
    /// when EmitPendingParticles runs.
    /// </summary>
    public class ParticleGenerator
    {
        ObiSolver _obiSolver;
        DeformableTerrain _terrain;
        float _particleRadius;
        float _particleDiameter;

        protected internal ObiEmitterShape _obiEmitterShape;
        ObiEmitter _obiEmitter;

        public ParticleGenerator(ObiSolver solver, DeformableTerrain terrain, ObiEmitter emitter)
        {
            _terrain = terrain;
            _obiEmitter = emitter;
            _obiSolver = solver;
            _particleDiameter = _terrain.ParticleDiameter;
            _particleRadius = _terrain.ParticleRadius;
            _obiEmitterShape = _obiEmitter.GetComponent<ObiEmitterShapeBasic>();

            // Adds a basic shape when the emitter has none, so there is always a distribution to
            // queue into.
            if (_obiEmitterShape == null)
            {
                _obiEmitterShape = _obiEmitter.gameObject.AddComponent<ObiEmitterShapeBasic>();
                _obiEmitterShape.Emitter = _obiEmitter;
            }
        }

        public void EmitPendingParticles()
        {
            // Makes one EmitParticle call per queued point.
            int nParticles = _obiEmitterShape.distribution.Count;
            if (nParticles > 0)
            {
                for (int i = 0; i < nParticles; ++i)
                {
                    _obiEmitter.EmitParticle();
                }

                _obiEmitter.PushDataToSolver(ParticleData.POSITIONS);
                // Cleared after emitting, so no point is emitted twice.
                _obiEmitterShape.distribution.Clear();
            }
        }
        /// <summary>
        /// Adds a column of particles above the given x-z sample in the terrain. It will replace all empty space up to the given height to fill it with particles.
        /// </summary>
        /// <param name="x">The relative x position in the terrain</param>
        /// <param name="z">The relative z position in the terrain</param>
        /// <param name="height">The height, from the terrain base to the column of particles end</param>
        /// <param name="normalizedValue">normalized meaning a value from 0 to 1 scaled by the terrain maximum height, not normalized meaning absolute world units</param>
        /// <returns>The number of created particles</returns>
        public int CreateParticleColumn(int x, int z, float height, bool normalizedValue = true)
        {
            if (!_obiSolver.enabled || height <= 0)
                return 0;

            if (normalizedValue)
            {
                // height is scaled by terrain max points height.
                height *= _terrain.MaxSizeY;
            }

            float minAppliableHeight = MeshUtils.FindMinParticleHeightWithNoCollision(_terrain, _particleRadius, x, z, _terrain.NumSamplesX, _terrain.NumSamplesZ);

            // subtract one particle radius in order to avoid emitting any particle in a place where she will collide.
            minAppliableHeight -= _terrain.ParticleRadius;

            // take away the minimal height we cannot apply particles from the requested height.
            float processedHeight = height - minAppliableHeight;

            // if the leftover height is 0 or less we dont need to create any particles.
            if (processedHeight <= 0)
                return 0;

            // create as many particles as vertically fit in the space.
            int requiredParticles = Mathf.CeilToInt(processedHeight / _particleDiameter);

            // make sure we don't go over the emitter capacity.
            if (_obiEmitter.ActiveParticles + requiredParticles >= _obiEmitter.NumParticles)
            {
                requiredParticles = _obiEmitter.NumParticles - _obiEmitter.ActiveParticles;
            }

            if (requiredParticles <= 0)
                return 0;

            // Spawn points are offsets from the emitter's position only; its rotation and scale
            // are not applied.
            Vector3 position = 
                _terrain.GetPositionFromSample(x, z, true) 
                - _obiEmitter.transform.position;
            position.y += minAppliableHeight;

            for (int k = 0; k < requiredParticles; ++k)
            {
                Vector3 spawnPos = position + new Vector3(0, k * _particleDiameter + _particleRadius, 0);
                _obiEmitterShape.distribution.Add(new ObiEmitterShape.DistributionPoint(spawnPos, Vector3.zero, _obiEmitterShape.color));
            }

            // Mass uses the full requested height, not the leftover height. A 0.5 × 0.5 sample
            // with height 1 and 4 particles gives 0.0625 each.
            float particleMass = _terrain.SampleSizeX * _terrain.SampleSizeZ * height / requiredParticles;

            _terrain.NotifyParticlesAdded(requiredParticles, particleMass);
            return requiredParticles;
        }

        /// <summary>
        /// Creates a simple column of particles at a specified world position
        /// </summary>
        /// <param name="pos">Origin of particle creation, it will build a column from origin upwards</param>
        /// <param name="nParticles">Number of particles to create</param>
        public void CreateParticles(Vector3 pos, float nParticles)
        {
            if (!_obiSolver.enabled)
                return;

            Vector3 position = pos - _obiEmitter.transform.position;

            for (int i = 0; i < nParticles; ++i)
            {
                Vector3 spawnPos = position + new Vector3(0, i * _terrain.ParticleDiameter + _particleRadius, 0);
                _obiEmitterShape.distribution.Add(new ObiEmitterShape.DistributionPoint(spawnPos, Vector3.zero,
                    _obiEmitterShape.color));
            }
        }
    }
}
