using System;
using Obi;
using TellaDor.Services.DeformableTerrains;
using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// Checks collision to ensure particles are contained to work on an specific region of the terrain. Merges stationary terrains into their corresponding height map when
    /// certain conditions are given
    /// </summary>
    public partial class ParticleMerger {
        DeformableTerrain _terrain;
        ObiEmitter _obiEmitter;

        int _numSamplesX;
        int _numSamplesZ;
        float _sampleSizeX;
        float _sampleSizeZ;
        float _particleDiameter;
        float _particleRadius;
        int _kernelSize;
        float _mergeThreshold;
        float[,] _gaussianKernel;
        Action<int, int, float> mergeAction;

        public ParticleMerger(DeformableTerrain terrain, ObiEmitter emitter, float mergeThreshold)
        {
            _terrain = terrain;
            _mergeThreshold = mergeThreshold;
            _obiEmitter = emitter;
            mergeAction = ApplyBlurredValue;

            // cache numbers that will be repeteadly accessed.
            _numSamplesX = terrain.NumSamplesX;
            _numSamplesZ = terrain.NumSamplesZ;
            _sampleSizeX = terrain.SampleSizeX;
            _sampleSizeZ = terrain.SampleSizeZ;
            _particleDiameter = terrain.ParticleDiameter;
            _particleRadius = terrain.ParticleRadius;
            // Cached once, so moving the terrain afterwards is not reflected in merge positions.
            _terrainPosition = terrain.transform.position;

            CreateGaussianKernel();
        }

        /// <summary>
        /// To be called when the simulation is advanced. Each iteration particle contacts are evaluated to destroy
        /// particles in case some contact is detected
        /// </summary>
        /// <param name="obiSolver">Obi simulator, needed to reference particle data</param>
        /// <param name="contactData">All the contacts notified by particles to other colliders</param>
        /// <param name="contactIndices">Indices into the contact data, also used as solver particle indices</param>
        /// <param name="start">Start Index of contacts that refer to the terrain</param>
        /// <param name="end">End Index of contacts that refer to the terrain</param>

        public void NotifyParticlesImpact(ObiSolver obiSolver, Manager.ContactData[] contactData, int[] contactIndices, int start, int end)
        {
            // end is inclusive.
            for (int i = start; i <= end; ++i)
            {
                // contactIndices[i] indexes contactData and also serves as the solver particle
                // index.
                var cd = contactData[contactIndices[i]];

                // Discard contacts that are too far from the surface or too deep into it.
                if (cd.distance > 0.003 || cd.distance < -_particleRadius)
                    continue;

                int solverIndex = contactIndices[i];
                Vector3 velocity = obiSolver.velocities[solverIndex];
                // Compares squared speed, so _mergeThreshold is in squared units. A threshold of
                // 0.01 merges particles slower than 0.1.
                if (Vector3.Dot(velocity, velocity) < _mergeThreshold)
                {
                    int actorIndex = obiSolver.particleToActor[solverIndex].indexInActor;

                    // Particles whose life is not positive are not merged.
                    if (_obiEmitter.life[actorIndex] > 0)
                        MergeParticle(obiSolver, solverIndex, actorIndex);
                }
            }
        }

        /// <summary>
        /// Applies a blurred value of one particle diameter to the terrain around the given sample.
        /// </summary>
        /// <param name="xSample">The central x sample index for the terrain collider</param>
        /// <param name="zSample">The central z sample index for the terrain collider</param>
        /// <param name="xPos">Position being applied (not world position but terms of sample)</param>
        /// <param name="zPos">Position being applied (not world position but terms of sample)</param>
        public void MergeParticleTest(int xSample, int zSample, float xPos, float zPos)
        {
            // Applies one particle diameter as the value, instead of a volume-derived depth.
            MathUtils.ApplyBlurredValueToGrid(_particleDiameter,
                                _numSamplesX, _numSamplesZ,
                                _gaussianKernel, _kernelSize,
                                mergeAction,
                                xSample, zSample,
                                xPos, zPos);
        }

        void MergeParticle(ObiSolver obiSolver, int solverIndex, int actorIndex)
        {
            Vector3 pos = obiSolver.positions[solverIndex];
            int solverXIndex = _terrain.GetNearestSampleX(pos.x);
            int solverZIndex = _terrain.GetNearestSampleZ(pos.z);

            // if its an active sample, skip the kill. Maybe it was re applied ground.
            if (_terrain.GetSampleStatus(solverXIndex, solverZIndex, DeformableTerrain.SampleStatus.Active))
                return;

            // grab positions
            pos -= _terrainPosition;

            // work out x and z normalized within the terrain sample
            float xPos = pos.x / _sampleSizeX - solverXIndex;
            float zPos = pos.z / _sampleSizeZ - solverZIndex;

            // grow by the same amount of difference with the status of the terrain state.
            float depthOffset = _terrain.GetParticleVolume(actorIndex) / (_sampleSizeX * _sampleSizeZ);

            // kill particle
            _terrain.KillParticle(actorIndex);

            // apply height of that particle weight blurred
            MathUtils.ApplyBlurredValueToGrid(depthOffset,
                                _numSamplesX, _numSamplesZ,
                                _gaussianKernel, _kernelSize,
                                mergeAction, solverXIndex, solverZIndex,
                                xPos, zPos);
        }

        // Create Gaussian kernel manually
        void CreateGaussianKernel()
        {
            // 7 × 7 kernel whose outer ring is all zero, so only the inner 5 × 5 contributes.
            _kernelSize = 7;
            _gaussianKernel = new float[_kernelSize, _kernelSize];

            _gaussianKernel[0, 0] = 0; _gaussianKernel[1, 0] = 0; _gaussianKernel[2, 0] = 0; _gaussianKernel[3, 0] = 0; _gaussianKernel[4, 0] = 0; _gaussianKernel[5, 0] = 0; _gaussianKernel[6, 0] = 0;
            _gaussianKernel[0, 1] = 0; _gaussianKernel[1, 1] = 0.0036630037f; _gaussianKernel[2, 1] = 0.014652015f; _gaussianKernel[3, 1] = 0.025641026f; _gaussianKernel[4, 1] = 0.014652015f; _gaussianKernel[5, 1] = 0.0036630037f; _gaussianKernel[6, 1] = 0;
            _gaussianKernel[0, 2] = 0; _gaussianKernel[1, 2] = 0.014652015f; _gaussianKernel[2, 2] = 0.05860806f; _gaussianKernel[3, 2] = 0.0952381f; _gaussianKernel[4, 2] = 0.05860806f; _gaussianKernel[5, 2] = 0.014652015f; _gaussianKernel[6, 2] = 0;
            _gaussianKernel[0, 3] = 0; _gaussianKernel[1, 3] = 0.025641026f; _gaussianKernel[2, 3] = 0.0952381f; _gaussianKernel[3, 3] = 0.15018316f; _gaussianKernel[4, 3] = 0.0952381f; _gaussianKernel[5, 3] = 0.025641026f; _gaussianKernel[6, 3] = 0;
            _gaussianKernel[0, 4] = 0; _gaussianKernel[1, 4] = 0.014652015f; _gaussianKernel[2, 4] = 0.05860806f; _gaussianKernel[3, 4] = 0.0952381f; _gaussianKernel[4, 4] = 0.05860806f; _gaussianKernel[5, 4] = 0.014652015f; _gaussianKernel[6, 4] = 0;
            _gaussianKernel[0, 5] = 0; _gaussianKernel[1, 5] = 0.0036630037f; _gaussianKernel[2, 5] = 0.014652015f; _gaussianKernel[3, 5] = 0.025641026f; _gaussianKernel[4, 5] = 0.014652015f; _gaussianKernel[5, 5] = 0.0036630037f; _gaussianKernel[6, 5] = 0;
            _gaussianKernel[0, 6] = 0; _gaussianKernel[1, 6] = 0; _gaussianKernel[2, 6] = 0; _gaussianKernel[3, 6] = 0; _gaussianKernel[4, 6] = 0; _gaussianKernel[5, 6] = 0; _gaussianKernel[6, 6] = 0;
        }

        /// <summary>
        /// Called once per grid cell by ApplyBlurredValueToGrid.
        /// </summary>
        void ApplyBlurredValue(int x, int z, float value)
        {
            // add the blurred merge contribution, interpolated or applied directly
            if (_terrain.interpolateMerge)
                _terrain.SetTargetHeightOffset(x, z, value, false);
            else
            {
                // Applied immediately, with the target height then reset to match.
                _terrain.SetHeightOffset(x, z, value, false);
                _terrain.ResetTargetHeight(x, z);
            }
        }
    }
}
