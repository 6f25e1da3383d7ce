/*
 * Provides in-game debug controls and visualisations for the DeformableTerrain on the same
 * GameObject. Update gathers input: the action key sets a pending flag, held arrow keys step the
 * selected sample, and a timer logs the summed terrain volume. FixedUpdate consumes the flag once
 * and runs the chosen ActionType at the selected sample, using the terrain and its particle
 * generator, merger and Obi solver. After CreateFakeParticle succeeds, every FixedUpdate pins that
 * single particle to fakeParticleTransform. OnDrawGizmos and OnGUI only read terrain state to draw
 * heights, bounds, samples and the selected sample's height. All per-frame callbacks do nothing
 * until the terrain reports it is initialized.
 */
using System;
using UnityEngine;
using Sirenix.Serialization;
using System.Linq;
using Obi;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// Various debug operations that can be performed on a terrain
    /// </summary>
    [RequireComponent(typeof(DeformableTerrain))]
    public class DebugUtils : MonoBehaviour
    {
        /// <summary>
        /// Selects what FixedUpdate does on the next action-key press. Every value except
        /// CREATE_RANDOM_PARTICLE, CREATE_FAKE_PARTICLE and CUT_ALL works on the sample at
        /// CurrentSampleX, CurrentSampleZ.
        /// </summary>
        public enum ActionType { CREATE_RANDOM_PARTICLE, CREATE_PARTICLES, CREATE_FAKE_PARTICLE, SET_HEIGHT, SET_HEIGHT_OFFSET, SET_TARGET_HEIGHT, SET_TARGET_HEIGHT_OFFSET, SET_HEIGHT_AND_ERODE, MERGE_PARTICLE, CUT, CUT_ALL, MOVE_FAKE_PARTICLE_TO_LOWEST_POSITION_ON_SAMPLE }

        [Header("GLOBAL"),
         Tooltip("Prints the sum of all masses from terrain height 0 in the console")]
        public bool PrintTerrainTotalVolume = false;
        /// <summary>
        /// Seconds between two volume logs. The timer in Update resets to zero after each log, so a
        /// log is written on the first frame the accumulated time exceeds this value.
        /// </summary>
        public float PrintUpdateTime = 1f;
        [Tooltip("When the terrain needs to grow, it will display lines towards the target position")]
        public bool drawTargetHeights = false;
        [Tooltip("Show the biggest bounding box of the terrain"), Header("BOUNDING BOX OPTIONS")]
        public bool drawMaximumBoundingBox = false;
        [Tooltip("Which color to use for the bounding box")]
        public Color maximumBoundingBoxColor = Color.red;
        [Tooltip("Show the bounding box of the terrain")]
        public bool drawBoundingBox = false;
        [Tooltip("Which color to use for the bounding box")]
        public Color boundingBoxColor = Color.black;
        [Header("DISCRETE SHADING OPTIONS")]
        public bool drawDiscreteMesh = false;
        [Tooltip("The size of the points/boxes")]
        public float representationSize = 0.1f;
        [Tooltip("Which color to use for samples")]
        public Color sampleBaseColor = Color.white;
        public bool drawHighlightedSample = false;
        [Tooltip("Special samples will have a different color")]
        public DeformableTerrain.SampleStatus highlightedSampleType = DeformableTerrain.SampleStatus.IsNeighbor80;
        [Tooltip("highlighted samples of the chosen type will be this color")]
        public Color highlightedSampleColor = Color.green;
        [Tooltip("Press this key with focus on the Game Window to execute action on sample or globally"), Header("SAMPLE ACTIONS")]
        public KeyCode actionKey = KeyCode.Space;
        [Tooltip("The type of effects to test. Read the script to see the list of actions")]
        public ActionType actionToPerform = ActionType.CREATE_RANDOM_PARTICLE;
        /// <summary>
        /// Selected sample indices, used by the sample actions, the red highlight and the height
        /// label. FixedUpdate clamps them against the terrain's sample counts, and the arrow keys
        /// step them by one.
        /// </summary>
        public int CurrentSampleX = 0;
        public int CurrentSampleZ = 0;
        public bool SelectSampleWithArrows = false;
        public bool PrintNParticlesCreatedWhenCut = false;
        /// <summary>
        /// Multiplies ParticleDiameter in the value passed to CreateParticleColumn for
        /// CREATE_PARTICLES. CREATE_RANDOM_PARTICLE always passes a single ParticleDiameter.
        /// </summary>
        public int NumberOfParticlesToGenerate = 1;
        public bool DrawCurrentSample = false;
        public bool DisplayCurrentSampleHeight = false;
        [Tooltip("Height is given from 0 to 1 (maximum height on terrain settings) or in world space units")]
        public bool IsHeightNormalized = false;
        public float Height;
        /// <summary>
        /// Only MERGE_PARTICLE reads xPercentage and zPercentage, passing them straight to
        /// MergeParticleTest with the selected sample.
        /// </summary>
        [Tooltip("Where it is around the center of the sample (-0.5 on the left, 0.5 on the right)")]
        [Range(-0.5f, 0.5f)]
        public float xPercentage;
        [Tooltip("Where it is around the center of the sample (-0.5 on the bottom, 0.5 on the top)")]
        [Range(-0.5f, 0.5f)]
        public float zPercentage;
        [Tooltip("This transform will be moving the fake particle after executing Create Fake Particle action")]
        public Transform fakeParticleTransform;
        /// <summary>
        /// Created in Start with font size 20 and used only by the OnGUI height label.
        /// </summary>
        GUIStyle style;
        private DeformableTerrain _terrain;
        /// <summary>
        /// Set in Update on the key-down frame and cleared by FixedUpdate when it runs the action.
        /// Each press triggers at most one run, and several presses between two physics steps
        /// collapse into a single run.
        /// </summary>
        bool actionPressed = false;
        /// <summary>
        /// Seconds between arrow-key steps while a key is held, so 0.1 gives about ten sample moves
        /// per second.
        /// </summary>
        private float arrowSelectCounterMax = 0.1f;
        private float arrowSelectCounter = 0f;

        /// <summary>
        /// Turned on by a successful CreateFakeParticle and never turned off in this class. While
        /// it is true, FixedUpdate pins the fake particle on every step.
        /// </summary>
        private bool drawFakeParticle = false;
        private float printTimeCounter;

        void Start()
        {
            // Every other callback dereferences _terrain, and RequireComponent keeps the
            // DeformableTerrain present on this GameObject.
            _terrain = GetComponent<DeformableTerrain>();
            style = new GUIStyle();
            style.fontSize = 20;
        }

        void FixedUpdate()
        {
            if (!_terrain.IsInitialized)
                return;

            //Clamp is here so we can modify the number dynamically from the editor without the function complaining of index out of range!
            CurrentSampleX = Mathf.Clamp(CurrentSampleX, 0, _terrain.NumSamplesX);
            CurrentSampleZ = Mathf.Clamp(CurrentSampleZ, 0, _terrain.NumSamplesZ);

            if (actionPressed)
            {
                // The flag is cleared before the switch, so an action that throws does not repeat
                // on every later physics step.
                actionPressed = false;
                // Created without a seed on each press. Next's upper bound is exclusive, so the
                // random column lands on indices 0..NumSamplesX-1 and 0..NumSamplesZ-1.
                System.Random random = new System.Random();
                switch (actionToPerform)
                {
                    case ActionType.CREATE_RANDOM_PARTICLE:
                        _terrain._particleGenerator.CreateParticleColumn(random.Next(0, _terrain.NumSamplesX), random.Next(0, _terrain.NumSamplesZ), _terrain.ParticleDiameter, false);
                        break;
                    case ActionType.CREATE_PARTICLES:
                        // With NumberOfParticlesToGenerate 3 and ParticleDiameter 0.2, the value
                        // passed is 0.6.
                        _terrain._particleGenerator.CreateParticleColumn(CurrentSampleX, CurrentSampleZ, _terrain.ParticleDiameter * NumberOfParticlesToGenerate, false);
                        break;
                    case ActionType.CREATE_FAKE_PARTICLE:
                        // Uses fakeParticleTransform rather than the selected sample;
                        // CreateFakeParticle logs an error and does nothing if particles already
                        // exist or no transform is set.
                        CreateFakeParticle();
                        break;
                    case ActionType.SET_HEIGHT:
                        _terrain.SetHeight(CurrentSampleX, CurrentSampleZ, Height, IsHeightNormalized);
                        _terrain.ResetTargetHeight(CurrentSampleX, CurrentSampleZ);
                        break;
                    case ActionType.SET_HEIGHT_OFFSET:
                        _terrain.SetHeightOffset(CurrentSampleX, CurrentSampleZ, Height, IsHeightNormalized);
                        _terrain.ResetTargetHeight(CurrentSampleX, CurrentSampleZ);
                        break;
                    // These are here so you can test the behaviours of the growing terrain
                    case ActionType.SET_TARGET_HEIGHT:
                        _terrain.SetTargetHeight(CurrentSampleX, CurrentSampleZ, Height, IsHeightNormalized);
                        break;
                    case ActionType.SET_TARGET_HEIGHT_OFFSET:
                        _terrain.SetTargetHeightOffset(CurrentSampleX, CurrentSampleZ, Height, IsHeightNormalized);
                        break;
                    case ActionType.SET_HEIGHT_AND_ERODE:
                        _terrain.SetHeight(CurrentSampleX, CurrentSampleZ, Height, IsHeightNormalized);
                        _terrain.SetSampleStatus(CurrentSampleX, CurrentSampleZ, DeformableTerrain.SampleStatus.NeedsErosionCheck, true);
                        break;
                    case ActionType.MERGE_PARTICLE:
                        _terrain._particleMerger.MergeParticleTest(CurrentSampleX, CurrentSampleZ, xPercentage, zPercentage);
                        break;
                    case ActionType.CUT:
                        // Cut and CutAll both return the number of particles they created, and
                        // that number is logged only when PrintNParticlesCreatedWhenCut is set.
                        int particlesCreated = _terrain.Cut(CurrentSampleX, CurrentSampleZ, 0f, true);
                        if (PrintNParticlesCreatedWhenCut)
                            Debug.Log("Created particles after cut on sample " + CurrentSampleX + "," + CurrentSampleZ + " : " + particlesCreated);
                        break;
                    case ActionType.CUT_ALL:
                        int particlesCreatedCutAll = _terrain.CutAll(0f, true);
                        if (PrintNParticlesCreatedWhenCut)
                            Debug.Log("Created particles after cut: " + particlesCreatedCutAll);
                        break;
                    case ActionType.MOVE_FAKE_PARTICLE_TO_LOWEST_POSITION_ON_SAMPLE:
                        // Computes how high above the sample's vertex a particle of ParticleRadius
                        // can sit without touching the surrounding triangles or edges. The result
                        // is never below the radius. It is added to the y of the sample position
                        // before fakeParticleTransform is moved, so that transform must be
                        // assigned for this action.
                        float minY = MeshUtils.FindMinParticleHeightWithNoCollision(_terrain, _terrain.ParticleRadius, CurrentSampleX, CurrentSampleZ, _terrain.NumSamplesX, _terrain.NumSamplesZ);
                        Vector3 middle = _terrain.GetPositionFromSample(CurrentSampleX, CurrentSampleZ, true, true);
                        middle.y += minY;
                        fakeParticleTransform.position = middle;
                        break;
                }
            }

            if (drawFakeParticle)
            {
                // Reads the fake particle as the first entry of the emitter's particleIndices.
                // CreateFakeParticle only succeeds when the emitter has no active particles.
                int faceParticleIndex = _terrain._obiEmitter.particleIndices[0];
                // Clearing velocity and writing the position below each physics step make the
                // particle follow fakeParticleTransform exactly instead of drifting.
                _terrain._obiSolver.velocities[faceParticleIndex] = Vector3.zero;
                // Do not get moved by collisions
                _terrain._obiSolver.invMasses[faceParticleIndex] = 0f;
                _terrain._obiSolver.positions[faceParticleIndex] = fakeParticleTransform.position;
            }
        }

        void Update()
        {
            if (!_terrain.IsInitialized)
                return;

            // GetKeyDown is true only on the frame the key goes down, so holding the key queues
            // one action, not one per frame.
            if (UnityEngine.Input.GetKeyDown(actionKey))
            {
                actionPressed = true;
            }

            if (SelectSampleWithArrows)
            {
                // Time-based throttle: with arrowSelectCounterMax at 0.1, a held arrow moves the
                // selection at most once per 0.1 s. Because of the else-if chain, only one
                // direction moves per tick, and left takes priority.
                arrowSelectCounter += Time.deltaTime;
                if (arrowSelectCounter > arrowSelectCounterMax)
                {
                    arrowSelectCounter = 0;
                    if (UnityEngine.Input.GetKey(KeyCode.LeftArrow))
                    {
                        // Each step stays within 0..NumSamplesX-1, or 0..NumSamplesZ-1 for up and
                        // down. For example, pressing left at X 0 subtracts 0.
                        CurrentSampleX -= CurrentSampleX > 0 ? 1 : 0;
                    }
                    else if (UnityEngine.Input.GetKey(KeyCode.RightArrow))
                    {
                        CurrentSampleX += CurrentSampleX < (_terrain.NumSamplesX - 1) ? 1 : 0;
                    }
                    else if (UnityEngine.Input.GetKey(KeyCode.DownArrow))
                    {
                        CurrentSampleZ -= CurrentSampleZ > 0 ? 1 : 0;
                    }
                    else if (UnityEngine.Input.GetKey(KeyCode.UpArrow))
                    {
                        CurrentSampleZ += CurrentSampleZ < (_terrain.NumSamplesZ - 1) ? 1 : 0;
                    }
                }
            }

            if (PrintTerrainTotalVolume)
            {
                printTimeCounter += Time.deltaTime;
                if (printTimeCounter > PrintUpdateTime)
                {
                    printTimeCounter = 0;
                    // Volume is summed as the non-normalized height times the cell area over all
                    // samples. For example, a 2x2 grid with 0.5 x 0.5 cells and every height 1
                    // logs 4 * 1 * 0.25 = 1.
                    float sampleSize = _terrain.SampleSizeX * _terrain.SampleSizeZ;
                    float totalMass = 0;
                    for (int x = 0; x < _terrain.NumSamplesX; x++)
                        for (int z = 0; z < _terrain.NumSamplesZ; z++)
                        {
                            totalMass += _terrain.GetHeight(x, z, false, false) * sampleSize;
                        }
                    Debug.Log(totalMass);
                }
            }
        }

        void OnDrawGizmos()
        {
            // OnDrawGizmos can run for a disabled component, hence this explicit check.
            if (!enabled)
                return;
            // _terrain is only set in Start, so in edit mode or before Start it is still null.
            if (!UnityEngine.Application.isPlaying || _terrain == null || !_terrain.IsInitialized)
                return;

            if (drawTargetHeights)
            {
                for (int x = 0; x < _terrain.NumSamplesX; x++)
                {
                    for (int z = 0; z < _terrain.NumSamplesZ; z++)
                    {
                        // Draws a yellow vertical line from each sample to its target height
                        // wherever the two differ, with both offset by transform.position. For
                        // example, a sample at y 1 with target 1.5 gets a 0.5 line upward.
                        float height = _terrain.GetTargetHeight(x, z, false);
                        Vector3 pos = _terrain.GetPositionFromSample(x, z, true, false);
                        if (!Mathf.Approximately(pos.y, height))
                        {
                            Vector3 diff = new Vector3(0f, height - pos.y, 0f);
                            Debug.DrawLine(transform.position + pos, transform.position + pos + diff, Color.yellow);
                        }
                    }
                }
            }

            // Skipped when drawDiscreteMesh is on, because DrawDiscreteMesh already paints the
            // selected sample red.
            if (DrawCurrentSample && !drawDiscreteMesh)
            {
                Vector3 posCurrentSample = _terrain.GetPositionFromSample(CurrentSampleX, CurrentSampleZ, true, true);
                Gizmos.color = Color.red;
                Gizmos.DrawCube(posCurrentSample, new Vector3(_terrain.SampleSizeX, representationSize, _terrain.SampleSizeZ));
            }

            if (drawDiscreteMesh)
            {
                DrawDiscreteMesh();
            }

            if (drawBoundingBox)
            {
                DrawBoundingBox();
            }

            if (drawMaximumBoundingBox)
            {
                DrawMaximumBoundingBox();
            }
        }

        void OnGUI()
        {
            if (!_terrain.IsInitialized)
                return;

            if (DisplayCurrentSampleHeight)
            {
                // Shows the selected sample's raw and normalized heights together, matching the
                // two ways Height is read depending on IsHeightNormalized.
                float height = _terrain.GetHeight(CurrentSampleX, CurrentSampleZ, false, false);
                float normalizedHeight = _terrain.GetHeight(CurrentSampleX, CurrentSampleZ, true, false);
                UnityEngine.GUI.Label(new Rect(10f, 10f, 150f, 20f), "Sample Height: " + CurrentSampleX + "," + CurrentSampleZ + " -> " + height + " / Normalized -> " + normalizedHeight, style);
            }
        }

        /// <summary>
        /// Draws one flat box per sample, sized to the sample cell and representationSize tall. The
        /// colour is red for the selected sample when DrawCurrentSample is set. Otherwise it is
        /// highlightedSampleColor for samples whose status matches highlightedSampleType when
        /// drawHighlightedSample is set, and sampleBaseColor in every other case.
        /// </summary>
        void DrawDiscreteMesh()
        {
            Vector3 cubeScale = new Vector3(_terrain.SampleSizeX, representationSize, _terrain.SampleSizeZ);
            for (int x = 0; x < _terrain.NumSamplesX; x++)
            {
                for (int z = 0; z < _terrain.NumSamplesZ; z++)
                {
                    if (DrawCurrentSample && CurrentSampleX == x && CurrentSampleZ == z)
                        Gizmos.color = Color.red;
                    else if (drawHighlightedSample)
                        Gizmos.color = _terrain.GetSampleStatus(x, z, highlightedSampleType) ? highlightedSampleColor : sampleBaseColor;
                    else
                        Gizmos.color = sampleBaseColor;

                    Vector3 pos = _terrain.GetPositionFromSample(x, z, true, true);
                    // Lowering the box by half its height puts its top face at the sample's height
                    // instead of centring the box there.
                    pos.y -= (representationSize / 2f);
                    Gizmos.DrawCube(pos, cubeScale);
                }
            }
        }

        void DrawBoundingBox()
        {
            Gizmos.color = boundingBoxColor;
            Gizmos.DrawWireCube(_terrain.Bounds.center, _terrain.Bounds.size);
        }

        void DrawMaximumBoundingBox()
        {
            Gizmos.color = maximumBoundingBoxColor;
            Gizmos.DrawWireCube(_terrain.MaximumBounds.center, _terrain.MaximumBounds.size);
        }

        // Useful to print the average velocity
        private bool CreateFakeParticle()
        {
            // Logs an error and returns false when any particle is already active or no
            // fakeParticleTransform is set, and then nothing else changes.
            if (_terrain._obiEmitter.ActiveParticles > 0)
            {
                UnityEngine.Debug.LogError("Can only be used if there is no particle on the scene");
                return false;
            }

            if (fakeParticleTransform == null)
            {
                UnityEngine.Debug.LogError("Assign a transform to the fake particle transform field");
                return false;
            }

            // Set first so that the next FixedUpdate starts pinning the new particle to
            // fakeParticleTransform.
            drawFakeParticle = true;
            // Queues one particle at the transform position, registers it with the terrain, then
            // emits the queued particles. The volume registered is one cell area times
            // ParticleDiameter; for example, 0.5 x 0.5 cells and a diameter of 0.2 give 0.05.
            _terrain._particleGenerator.CreateParticles(fakeParticleTransform.position, 1f);
            // Don't forget to count the new particle as active! (Else we end up with 0 after)
            _terrain.NotifyParticlesAdded(1, _terrain.SampleSizeX * _terrain.SampleSizeZ * _terrain.ParticleDiameter);
            _terrain._particleGenerator.EmitPendingParticles();
            return true;
        }
    }
}
