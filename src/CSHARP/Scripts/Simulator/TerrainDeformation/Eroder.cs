using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// Moves height from a sample to lower neighbours whose slope exceeds slopeThreshold. It runs
    /// when this terrain reports modified samples, and on a periodic sweep over samples flagged
    /// NeedsErosionCheck.
    /// </summary>
    [RequireComponent(typeof(DeformableTerrain))]
    public class Eroder : MonoBehaviour
    {
        [Tooltip("Tiempo en segundos a esperar cada vez que hace un test completo de erosion a todos los que tienen pendiente hacerlo. 0 para desactivar esto.")]
        public float erosionWaitTime = 2f;
        [Range(0f, 90f)]
        [Tooltip("Angulo en grados desde el punto inferior al superior a partir del cual la arena cae")]
        public int slopeThreshold = 45;
        [Range(0f, 1f)]
        [Tooltip("El porcentaje de tierra que se desplaza finalmente en cada paso. Hará que sea mas lento o más rapido")]
        public float compressionRatio = 1f;
        /// <summary>
        /// Indexed as [dx + 1, dz + 1] around the eroding sample. The centre [1, 1] is never set
        /// and stays 0.
        /// </summary>
        float[,] weightKernel = new float[3, 3];
        /// <summary>
        /// ErodeSample fills this and ErodeToNeighbours reads it. Both use one shared array, so
        /// they must run back to back for the same sample.
        /// </summary>
        bool[,] downhillSamples = new bool[3, 3];

        DeformableTerrain _terrain;

        int _nSamplesX;
        int _nSamplesZ;
        float _timeCounter;

        private void Start()
        {
            // Precompute weighting

            float diagonalWeight = Mathf.Sqrt(2) / 2;
            float orthogonalWeight = 1;

            float totalWeight = 4 * diagonalWeight + 4 * orthogonalWeight;

            // Diagonal 0.707 and orthogonal 1 give a total of 6.83. That normalizes to about
            // 0.1036 per diagonal and 0.1464 per orthogonal neighbour, and the eight weights sum
            // to 1.
            float diagonalNormalized = diagonalWeight / totalWeight;
            float orthogonalNormalized = orthogonalWeight / totalWeight;

            weightKernel[0, 0] = diagonalNormalized;
            weightKernel[2, 0] = diagonalNormalized;
            weightKernel[0, 2] = diagonalNormalized;
            weightKernel[2, 2] = diagonalNormalized;

            weightKernel[0, 1] = orthogonalNormalized;
            weightKernel[1, 0] = orthogonalNormalized;
            weightKernel[1, 2] = orthogonalNormalized;
            weightKernel[2, 1] = orthogonalNormalized;

            _terrain = GetComponent<DeformableTerrain>();
            _terrain.OnTerrainModified += OnTerrainModified;

            _nSamplesX = _terrain.NumSamplesX;
            _nSamplesZ = _terrain.NumSamplesZ;
        }

        /// <summary>
        /// When a terrain is modified, it sends an update with modified samples. We check this sample to see if due to modification, needs to start eroding
        /// </summary>
        /// <param name="data">Information about modified samples</param>
        private void OnTerrainModified(DeformableTerrain.ModifiedTerrainData data)
        {
            // Ignores notifications whose id differs from this terrain's Id.
            if (data.id == _terrain.Id)
                ErodeTerrain(data.modifiedSamples);
        }

        /// <summary>
        /// Recurrent checking of erosion for all samples pending to be eroded
        /// </summary>
        private void Update()
        {
            // if wait time is 0 don't iterate samples
            if (erosionWaitTime > 0f && _timeCounter > erosionWaitTime)
            {
                // The counter is reset before the sweep, so the sweep's own cost does not shorten
                // the next wait.
                _timeCounter = 0.0f;

                for (int i = 0; i < _terrain.NumSamplesX; ++i)
                {
                    for (int j = 0; j < _terrain.NumSamplesZ; ++j)
                    {
                        // Active samples keep their flag and are retried on every sweep until they
                        // stop being Active.
                        if (_terrain.GetSampleStatus(i, j, DeformableTerrain.SampleStatus.NeedsErosionCheck)
                            && !(_terrain.GetSampleStatus(i, j, DeformableTerrain.SampleStatus.Active)))
                        {
                            // The flag is cleared first because ErodeSample sets it again on this
                            // sample and its neighbours when it moves height. The sweep settles
                            // once no slope exceeds the threshold.
                            _terrain.SetSampleStatus(i, j, DeformableTerrain.SampleStatus.NeedsErosionCheck, false);
                            ErodeSample(i, j);
                        }
                    }
                }
            }
            // This adds Time.fixedDeltaTime on each Update call, so the wait depends on how many
            // frames pass, not on real elapsed time.
            _timeCounter += Time.fixedDeltaTime;
        }

        /// <summary>
        /// Decide which to erode between samples to all given as expected deformed from obi emitter
        /// </summary>
        /// <param name="samples">List of samples to be checked, may fall from above</param>
        public void ErodeTerrain(List<int> samples)
        {
            int numSamplesZ, numSampleX;
            foreach (int s in samples)
            {
                // Incoming samples are flat indices and are converted to x,z before the status
                // lookup.
                _terrain.FromOneToTwoDimensionIndex(s, out numSampleX, out numSamplesZ);

                // Unlike the periodic sweep, this path does not skip Active samples.
                if (_terrain.GetSampleStatus(numSampleX, numSamplesZ, DeformableTerrain.SampleStatus.NeedsErosionCheck))
                {
                    _terrain.SetSampleStatus(numSampleX, numSamplesZ, DeformableTerrain.SampleStatus.NeedsErosionCheck, false);
                    ErodeSample(numSampleX, numSamplesZ);
                }
            }
        }

        /// <summary>
        /// Check neighbours of that sample to see if something needs to fall from that sample
        /// </summary>
        /// <param name="sampleX">Sample Position index</param>
        /// <param name="sampleZ">Sample Position index</param>
        public void ErodeSample(int sampleX, int sampleZ)
        {
            bool needsErosion = false;
            float currentHeight = _terrain.GetHeight(sampleX, sampleZ, false);
            float totalVolumeToErode = 0f;
            float neighbourVolume;

            // check if neighbours need smoothing
            for (int i = sampleX - 1; i <= sampleX + 1; i++)
            {
                for (int j = sampleZ - 1; j <= sampleZ + 1; j++)
                {
                    // Maps i in [sampleX - 1, sampleX + 1] to array indices 0..2.
                    int iIndex = -sampleX + 1 + i;
                    int jIndex = -sampleZ + 1 + j;

                    // Reset before any skip, so the centre and out-of-range entries stay false for
                    // ErodeToNeighbours.
                    downhillSamples[iIndex, jIndex] = false;

                    if (i == sampleX && j == sampleZ)
                    {
                        continue;
                    }

                    if (i >= _terrain.NumSamplesX || i < 0)
                    {
                        continue;
                    }

                    if (j >= _terrain.NumSamplesZ || j < 0)
                    {
                        continue;
                    }

                    // Each steep neighbour adds its full height difference. A centre at 2.0 with
                    // steep neighbours at 1.0 and 0.5 gives 2.5 before compression.
                    neighbourVolume = GetVolumeToErodeBetweenSamples(currentHeight, i, j);
                    if (neighbourVolume > 0)
                    {
                        totalVolumeToErode += neighbourVolume;
                        needsErosion = true;
                        downhillSamples[iIndex, jIndex] = true;
                    }

                }
            }

            // A compressionRatio of 0 stops all movement, because the check below then fails.
            totalVolumeToErode *= compressionRatio;

            if (needsErosion && totalVolumeToErode > 0)
            {
                // The centre is lowered by the sum that SetHeightOffset returned for the
                // neighbours, not by the requested volume.
                totalVolumeToErode = ErodeToNeighbours(sampleX, sampleZ, totalVolumeToErode);
                _terrain.SetHeightOffset(sampleX, sampleZ, -totalVolumeToErode);

                _terrain.ResetTargetHeight(sampleX, sampleZ);
                // The centre is flagged again so it is rechecked after its neighbours have risen.
                _terrain.SetSampleStatus(sampleX, sampleZ, DeformableTerrain.SampleStatus.NeedsErosionCheck, true);
            }
        }

        /// <summary>
        /// Check HeightDeltaPerunit AKA Deegres to determine whether we need erostion between these two samples
        /// </summary>
        /// <param name="currentHeight">Assumed height usually will be the last edited</param>
        /// <param name="x">Neighbour Sample X to compare</param>
        /// <param name="z">Neighbour Sample Z to compare</param>
        float GetVolumeToErodeBetweenSamples(float currentHeight, int x, int z)
        {
            // Calculate the difference in height between the sample and the neighbouring sample
            float heightDifference = currentHeight - _terrain.GetHeight(x, z, false);

            // if there is no height difference, no erosion required
            if (heightDifference <= 0)
            {
                return 0f;
            }

            // calculate the angle between the two samples
            float angle = Mathf.Rad2Deg * Mathf.Atan(heightDifference / _terrain.SampleSizeX);

            // if the angle is greater than the slope threshold, erosion is required
            if (angle > slopeThreshold)
            {
                // Returns the whole height difference, not only the part above the threshold.
                return heightDifference;
            }

            //  No erosion required
            return 0f;
        }

        /// <summary>
        /// Shares volumeToErode among the neighbours flagged downhill, weighted by weightKernel.
        /// The weights only sum to 1 over all eight neighbours, so one downhill orthogonal
        /// neighbour receives about 14.6% of the volume.
        /// </summary>
        float ErodeToNeighbours(int sampleX, int sampleZ, float volumeToErode)
        {
            float totalVolumeEroded = 0f;

            for (int i = sampleX - 1; i <= sampleX + 1; i++)
            {
                for (int j = sampleZ - 1; j <= sampleZ + 1; j++)
                {

                    // skip centre sample

                    if (i == sampleX && j == sampleZ)
                    {
                        continue;
                    }

                    // translate x and z coordinates into arrays coordinates
                    int iIndex = -sampleX + 1 + i;
                    int jIndex = -sampleZ + 1 + j;

                    // work out which neighbours need eroding
                    if (downhillSamples[iIndex, jIndex])
                    {
                        // Work out weighted volume
                        float volumeToAdd = volumeToErode * weightKernel[iIndex, jIndex];
                        // Set sample height
                        float appliedHeight = _terrain.SetHeightOffset(i, j, volumeToAdd);
                        _terrain.ResetTargetHeight(i, j);

                        _terrain.SetSampleStatus(i, j, DeformableTerrain.SampleStatus.NeedsErosionCheck, true);
                        totalVolumeEroded += appliedHeight;
                    }
                }
            }

            // Return total volume eroded so this can be applied to sample
            return totalVolumeEroded;
        }



        private void OnDestroy()
        {
            // _terrain is assigned in Start, so it is null if the object is destroyed before Start
            // runs.
            if (_terrain != null)
            {
                _terrain.OnTerrainModified -= OnTerrainModified;
            }
        }
    }
}
