/*
 * Applies ground, wind, snow and adherence physics from the environment settings to the scene's
 * colliders. Injection registers the service with the orchestrator. InitializeInScene then creates
 * the ground material manager, builds the wind manager, gathers colliders, remaps physic materials
 * by name and caches asphalt colliders before reporting ready. After that, environment modifier
 * events switch asphalt between normal and degraded, toggle adherence and choose icy, wet or dry
 * ground weather, while snow thickness and chain changes on the user vehicle are forwarded to the
 * ground manager. FinalizeInScene removes subscriptions, disposes the wind manager and drops the
 * cached arrays. The nested PhysicWindManager turns parsed wind settings into a velocity on a
 * DragForceManager.
 */
namespace TellaDor.Services
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using TellaDor.Log;
    using TellaDor.Services.EnvironmentService;
    using TellaDor.Vehicles;
    using UnityEngine;
    using VehicleDynamics;
    using VehicleFactory;
    using Zenject;
    using Space = UnityEngine.Space;

    /// <summary>
    /// Physic environment service.
    /// </summary>
    public partial class PhysicEnvironmentService : MonoService, IPhysicEnvironmentService, IInitializeInScene
    {
        /// <summary>
        /// Filled from the ground manager during InitializeInScene and reset to null by
        /// FinalizeInScene.
        /// </summary>
        public PhysicMaterial[] PhysicMaterialsAvailable { get; private set; }
        public DragForceManager WindManager { get; private set; }
        private ExtendedGroundMaterialManager extendedGroundMaterialManager;
        private GroundFactory groundFactory;
        private IEnvironmentService environmentService;
        private IEnvironmentComponents envComponents;


        private IGlobalSceneryService _globalSceneryService;

        private IVehicleConfigurationParserService vehicleParser;
        
        private IVehicleService vehicleService;
        /// <summary>
        /// Snapshot of the colliders found when InitializeInScene ran; colliders added later are
        /// not included.
        /// </summary>
        private Collider[] allColliders;
        /// <summary>
        /// Subset whose shared material matched the Asphalt material at initialization, so
        /// ChangeAsphaltState switches this same fixed set back and forth.
        /// </summary>
        private Collider[] asphaltColliders;

        private UserVehiclePickup userVehicle;
        private ITransfer transfer;

        [SerializeField]
        private PhysicSnowManager snowManager;
        /// <summary>
        /// Created by SetWindSettings; the public wind members dereference it, so they can be used
        /// only after a successful InitializeInScene.
        /// </summary>
        PhysicWindManager windManager;
        /// <summary>
        /// Created only when the vehicle service reports ready, so the icy adherence handlers
        /// depend on that event having already fired.
        /// </summary>
        PhysicAdherenceManager adherenceManager;



        /// <summary>
        /// Registers with the orchestrator's initialize-in-scene flow as soon as dependencies
        /// arrive.
        /// </summary>
        [Inject]
        public void Inject(GroundFactory groundFactory
        , IEnvironmentService environmentService
        , IGlobalSceneryService globalSceneryService
        , IVehicleConfigurationParserService vehicleParser
        , IEnvironmentComponents envComponents
        , IOrchestrator orchestrator
        , IVehicleService vehicleService)
        {
            this.groundFactory = groundFactory;
            this.environmentService = environmentService;
            this._globalSceneryService = globalSceneryService;
            this.vehicleParser = vehicleParser;
            this.envComponents = envComponents;
            this.vehicleService = vehicleService;
            this.SubscribeToFlow(orchestrator);
        }

        #region IService interface

        public override event ServiceReady OnServiceReady;
        public override event ServiceInitializationFailed OnServiceFailed;

        public void SubscribeToFlow(IOrchestrator orchestrator)
        {
            orchestrator.SubscribeInitializeInScene(this);
        }

        /// <summary>
        /// Orchestrator entry point; it initializes snow with the environment components, whereas
        /// the configuration overload calls Init without arguments.
        /// </summary>
        public void InitializeInScene()
        {
            this.snowManager.Init(this.envComponents);
        }

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // When a second instance is detected, failure is reported and the method returns
            // before any subscription or setup.
            if (this.CheckInstance())
            {
                if (this.OnServiceFailed != null)
                {
                    this.OnServiceFailed(
                        this,
                        19,
                        1,
                        string.Format("Service {0} has been instanced twice", this.ServiceName));
                }

                return;
            }
            this.snowManager.Init();
            // These subscriptions are made before the ground manager check, so they exist whether
            // or not initialization succeeds, and FinalizeInScene removes them.
            this.environmentService.OnServiceReady += this.OnEnvironmentReady;
            this.environmentService.OnModifierEnabled += this.OnEnvironmentModifierApplied;
            this.environmentService.OnModifierDisabled += this.OnEnvironmentModifierRemoved;

            extendedGroundMaterialManager = groundFactory.Create();
            vehicleService.OnServiceReady += OnVehicleReady;
            if (ObjectUtil.IsNotNull(extendedGroundMaterialManager))
            {
                TransformUtils.AddTransformTo(this.transform, "Environment");
                extendedGroundMaterialManager.transform.SetParent(this.transform);
                this.PhysicMaterialsAvailable = this.extendedGroundMaterialManager.GetExistentPhysicMaterials();
                this.SetWindSettings();
                // Order matters: colliders must be gathered before remapping, and asphalt
                // colliders are selected after it so that they compare against the ground
                // manager's own Asphalt instance.
                this.GetAllColliders();
                ChangePhysicsMaterialsWhenSceneLoadedFromBundle(allColliders);
                this.GetAsphaltColliders();
                this.IsServiceReady = true;

                if (ObjectUtil.IsNotNull(this.OnServiceReady))
                {
                    this.OnServiceReady(this);
                }
            }
            else
            {
                this.NotifyErrorGroundManagerNotFound();
            }
        }

        void OnVehicleReady(IService service)
        {
            // Without a UserVehiclePickup no chain subscription is made, but the adherence manager
            // is still added.
            userVehicle = vehicleService.MainVehicle.GetComponentInVehicle<UserVehiclePickup>();
            
            if(userVehicle!=null)
            {
                transfer = userVehicle.Dynamics.GetInteriorComponent<ITransfer>();
                transfer.OnChains += OnChains;                
            }
            
            // Added disabled and then initialized with the vehicle service; each call adds another
            // component.
            adherenceManager = this.gameObject.AddComponent<PhysicAdherenceManager>();
            adherenceManager.enabled = false;
            
            adherenceManager.Init(vehicleService);
        }

        private void SetWindSettings()
        {
            // The local variable hides the field; the DragForceManager is taken from the ground
            // manager's object.
            var windManager = extendedGroundMaterialManager.GetComponent<DragForceManager>();
            this.windManager = new PhysicWindManager(windManager, vehicleParser, environmentService);
        }

        #region PhysicWindManager

        public void SetWindDirection(WindDirection direction)
        {
            windManager.SetWindDirection(direction);
        }

        /// <summary>
        /// Forwards to the wind manager, so adding a handler before InitializeInScene has created
        /// it dereferences null.
        /// </summary>
        public event Action<WindDirection> OnChangeWindDirection
        {
            add { windManager.OnChangeWindDirection += value; }
            remove { windManager.OnChangeWindDirection -= value; }
        }

        public WindDirection CurrentWindDirection { get { return windManager.CurrentWindDirection; } }

        #endregion

        #endregion

        #region Events
        public void OnExerciseEndInScene()
        {
            IsServiceReady = false;
        }

        void ChangePhysicsMaterialsWhenSceneLoadedFromBundle(Collider[] colliders)
        {
            // IsSceneLoadedFromBundle returns true unconditionally, so this remapping always runs.
            if (IsSceneLoadedFromBundle())
            {
                PhysicMaterial[] extendedGroundMaterials =
                    extendedGroundMaterialManager.GroundMaterials.Select(gm => gm.physicMaterial).ToArray();

                // Colliders without a shared material are left untouched; the others get the
                // ground manager's material of the same name if one exists.
                foreach (var collider in colliders)
                {
                    if (collider.sharedMaterial != null)
                    {
                        collider.sharedMaterial =
                            ChangePhysicMaterialWithSameNameButDifferentHash(collider.sharedMaterial,
                                extendedGroundMaterials);
                    }
                }

                // Elements of the returned array are replaced in place rather than copied into a
                // new array.
                PhysicMaterial[] allowedGrounds = _globalSceneryService.SceneryData.allowedGrounds;

                for (int i = 0; i < allowedGrounds.Length; i++)
                {
                    allowedGrounds[i] =
                        ChangePhysicMaterialWithSameNameButDifferentHash(allowedGrounds[i],
                            extendedGroundMaterials);
                }
            }
        }

        /// <summary>
        /// Returns the first non-null candidate that has the same name but is a different object,
        /// and otherwise returns the original. For example, a scene material named Asphalt is
        /// swapped for the ground manager's Asphalt, while a material that is already the manager's
        /// own instance is kept. The original must not be null, because its name is read.
        /// </summary>
        PhysicMaterial ChangePhysicMaterialWithSameNameButDifferentHash(PhysicMaterial original,
            PhysicMaterial[] physicMaterials)
        {
            for (int i = 0; i < physicMaterials.Length; i++)
            {
                PhysicMaterial physicMaterial = physicMaterials[i];

                if (physicMaterial == null)
                {
                    continue;
                }

                if (original.name == physicMaterial.name && original != physicMaterial)
                {
                    return physicMaterial;
                }
            }

            return original;
        }
        #endregion

        #region Environment
        /// <summary>
        /// Called when the environment is ready.
        /// </summary>
        /// <param name="service">Service.</param>
        private void OnEnvironmentReady(IService service)
        {
            // Snow events are subscribed to, and the initial thickness applied, only when a
            // deformable surface exists.
            if(envComponents.DeformableSurfaceEnvironment!=null)
            {
                Debug.Log("PhysicEnvironmentService>>OnEnvironmentReady(...) >> Está disponible el DeformableSurfaceEnvironment");
                envComponents.DeformableSurfaceEnvironment.OnEnvEvent += this.OnSnowLevelModified;
                UpdateSnowLevelByEnvironment();
                
            }
            else
            {
                Debug.Log("PhysicEnvironmentService>>OnEnvironmentReady(...) >> No está disponible el DeformableSurfaceEnvironment");
            }

            // userVehicle is set by OnVehicleReady; if the vehicle has not reported yet, chains
            // are not applied here.
            if (userVehicle != null)
            {
                extendedGroundMaterialManager.UpdateWeatherWithChains(userVehicle.activeChains);
            }
        }

        /// <summary>
        /// Called when the environment has an enabled a preset.
        /// </summary>
        /// <param name="preset">Preset.</param>
        private void OnEnvironmentModifierApplied(IModifierEnvironment preset)
        {
            // The checks are independent, and the ground weather is then recomputed from every
            // applied modifier, not only from this preset.
            if (preset is DegradedAsphaltModifier)
            {
                this.ChangeAsphaltState(true);
            }

            if (preset is IcyAdherentModifier)
            {
                this.adherenceManager.BadAdherence();
            }
            
            this.UpdateGroundByEnvironment();
        }

        /// <summary>
        /// Called when environment has a disabled preset.
        /// </summary>
        /// <param name="environmentmodifier">Environment modifier.</param>
        private void OnEnvironmentModifierRemoved(IModifierEnvironment environmentmodifier)
        {
            if (environmentmodifier is DegradedAsphaltModifier)
            {
                this.ChangeAsphaltState(false);
            }

            if (environmentmodifier is IcyAdherentModifier)
            {
                this.adherenceManager.OriginalAdhenrence();
            }
            
            this.UpdateGroundByEnvironment();
        }


        /// <summary>
        /// Called when the snow surface has been modified
        /// </summary>
        /// <param name="environmentEvent">The environment event that produces this event.</param>
        /// <param name="isEnabled">A value indicating whether the environment event is enabled or not.</param>
        private void OnSnowLevelModified(IEnvironmentEvent environmentEvent, bool isEnabled)
        {
            Debug.Log("PhysicEnvironmentService>>OnSnowLevelModified(...) >> environmentEvent is DeformableSurfaceEnvironment?: "+ (environmentEvent is DeformableSurfaceEnvironment));
            if (environmentEvent is DeformableSurfaceEnvironment)
            {
                this.UpdateSnowLevelByEnvironment();
            }
        }

        /// <summary>
        /// Sets a ground material.
        /// </summary>
        private void UpdateGroundByEnvironment()
        {
            // Priority order is icy over wet over dry. For example, rain plus snow gives Icy, and
            // no matching modifier gives Dry; intensity is always 0.5.
            if (environmentService.EnvironmentConfig.ModifiersApplied.Any(modifier => modifier is IcyModifier || modifier is OilModifier || modifier is SnowModifier))
            {
                this.ChangeEnvironment(WeatherGroundMaterialData.Weather.Icy, 0.5f);
            }
            else if (environmentService.EnvironmentConfig.ModifiersApplied.Any(modifier => modifier is AquaplaningModifier || modifier is HailModifier || modifier is RainyModifier))
            {
                this.ChangeEnvironment(WeatherGroundMaterialData.Weather.Wet, 0.5f);
            }
            else
            {
                this.ChangeEnvironment(WeatherGroundMaterialData.Weather.Dry, 0.5f);
            }
        }

        private void UpdateSnowLevelByEnvironment()
        {
            ChangeSnowLevel(envComponents.DeformableSurfaceEnvironment.ThicknessSnowDefault);
        }
        #endregion

        #region Change environment
        /// <summary>
        /// Changes the environment to a new one.
        /// </summary>
        /// <param name="weather">Weather.</param>
        /// <param name="intesity">Rain intesity from 0 to 1 (optional).</param>
        private void ChangeEnvironment(WeatherGroundMaterialData.Weather weather, float intesity)
        {
            this.extendedGroundMaterialManager.UpdateWeather(weather, intesity);
        }

        /// <summary>
        /// Changes the height of the snow.
        /// </summary>
        /// <param name="snowLevel">Snow level.</param>
        private void ChangeSnowLevel(ThicknessSnowMode snowLevel)
        {
            extendedGroundMaterialManager.UpdateSnowLevel(snowLevel);
        }
        #endregion

        #region Asphalt
        /// <summary>
        /// Set Degraded Asphalt or default asphalt on the scene.
        /// </summary>
        /// <param name="isDegraded">If set to <c>true</c> is degraded.</param>
        private void ChangeAsphaltState(bool isDegraded)
        {
            // The names are looked up in the ground manager, which must define both
            // DegradedAsphalt and Asphalt.
            var asphaltType = isDegraded ? "DegradedAsphalt" : "Asphalt";
            var physicMaterial = this.extendedGroundMaterialManager.GetExtendedGroundMaterial(asphaltType).physicMaterial;

            foreach (var collider in this.asphaltColliders)
            {
                collider.sharedMaterial = physicMaterial;
            }
        }
        #endregion

        // Public Method
        #region PhysicSnowManager

        public float GetSnowHeight(Vector3 position)
        {
            return snowManager.GetSnowHeight(position);
        }

        #endregion
        
        #region Vehicle service callbacks

        void OnChains()
        {
            extendedGroundMaterialManager.UpdateWeatherWithChains(userVehicle.activeChains);
        }
        
        #endregion

        #region Private Methods
        /// <summary>
        /// Always true, so the bundle remapping path in
        /// ChangePhysicsMaterialsWhenSceneLoadedFromBundle always runs.
        /// </summary>
        private bool IsSceneLoadedFromBundle()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Called when there's not an extended ground material manager on the exercise.
        /// </summary>
        private void NotifyErrorGroundManagerNotFound()
        {
            // Logs under the interface's type name, then clears readiness and reports the failure.
            string serviceName = typeof(IPhysicEnvironmentService).ToString();
            string message = "Ground Manager not found. All grounds will have the default behaviour";

            this.logger.LogError(serviceName, message);

            this.IsServiceReady = false;

            if (ObjectUtil.IsNotNull(this.OnServiceFailed))
            {
                this.OnServiceFailed(
                    this,
                    26,
                    6,
                    message);
            }
        }

        public void FinalizeInScene()
        {
            environmentService.OnServiceReady -= OnEnvironmentReady;
            vehicleService.OnServiceReady -= OnVehicleReady;
            environmentService.OnModifierEnabled -= OnEnvironmentModifierApplied;
            environmentService.OnModifierDisabled -= OnEnvironmentModifierRemoved;

            // transfer is only set when a user vehicle was found, hence the guard.
            if (transfer != null)
            {
                transfer.OnChains -= OnChains;
            }

            if (envComponents.DeformableSurfaceEnvironment != null)
            {
                envComponents.DeformableSurfaceEnvironment.OnEnvEvent -= OnSnowLevelModified;
            }
            
            if (windManager != null)
            {
                windManager.Dispose();
            }

            allColliders = null;
            asphaltColliders = null;
            PhysicMaterialsAvailable = null;
        }

        private void GetAllColliders()
        {
            // Finds components on active objects only; colliders on inactive objects are not
            // remapped or cached.
            allColliders = UnityEngine.Object.FindObjectsOfType<Collider>();
        }

        private void GetAsphaltColliders()
        {
            var aspalth = this.extendedGroundMaterialManager.GetExtendedGroundMaterial("Asphalt").physicMaterial;
            // Compares by reference, so this must run after remapping has swapped scene materials
            // to the ground manager's instances.
            asphaltColliders = allColliders.Where((Collider c) => c.sharedMaterial == aspalth).ToArray();
        }

        #region classes
        /// <summary>
        /// Zenject factory whose Create call in InitializeInScene yields the ground material
        /// manager.
        /// </summary>
        public class GroundFactory : Factory<ExtendedGroundMaterialManager>
        {

        }

        public partial class PhysicWindManager
        {
            public event Action<WindDirection> OnChangeWindDirection;
            private readonly IEnvironmentService environment;

            private DragForceManager WindManager { get; set; }
            public WindDirection CurrentWindDirection { get; private set; }

            MultiKeyDictionary<EnvironmentParams.TIntensity, string, float> intensityDict;
            Dictionary<string, Space> spaceDict;
            private float intensity;

            /// <summary>
            /// Subscribes, builds the lookup tables, then converts the parser's strings: the space
            /// must be WORLD or SELF, the direction a compass name and the intensity a level name.
            /// For example, EAST with MODERATE gives direction right, CurrentWindDirection RIGHT
            /// and velocity (30,0,0); gusts are switched on.
            /// </summary>
            public PhysicWindManager(DragForceManager windManager, IVehicleConfigurationParserService parser,
                IEnvironmentService environment)
            {
                this.WindManager = windManager;
                this.environment = environment;
                environment.OnWindConfiguration += OnWindConfiguration;
                CreateDictionaries();
                SetSpace(spaceDict[parser.WindSpace]);
                direction = directionDict[parser.WindDirection];
                directionDict.TryGetFirstKey(parser.WindDirection, out WindDirection exerciseDirection);
                CurrentWindDirection = exerciseDirection;
                intensity = intensityDict[parser.WindIntesity];
                SetVelocity();
                HasGusts(true);
            }

            void OnWindConfiguration(EnvironmentParams.TIntensity value, EnvironmentParams.TDirection value1)
            {
                // Intensity is always reapplied. The direction changes, and OnChangeWindDirection
                // fires, only when the enum name maps to a direction whose vector differs from the
                // current one.
                intensity = intensityDict[value];
                SetVelocity();
                if (directionDict.TryGetFirstKey(value1.ToString(), out WindDirection windDirection) && directionDict[windDirection] != direction)
                    SetWindDirection(windDirection);
            }


            /// <summary>
            /// Updates the direction, recomputes the velocity with the current intensity and then
            /// notifies listeners.
            /// </summary>
            public void SetWindDirection(WindDirection directionEnum)
            {
                this.CurrentWindDirection = directionEnum;
                direction = directionDict[CurrentWindDirection];
                SetVelocity();
                
                if (OnChangeWindDirection != null)
                {
                    OnChangeWindDirection(CurrentWindDirection);
                }
            }


            private void SetSpace(Space space)
            {
                WindManager.space = space;
            }

            private void SetVelocity()
            {
                // Velocity is the unit direction vector times intensity; for example, forward
                // times 37 gives (0,0,37) on mainVelocity.
                velocity = direction * intensity;
                SetVelocity(velocity);
            }

            private void SetVelocity(Vector3 velocity)
            {
                WindManager.mainVelocity = velocity;
            }

            private void HasGusts(bool hasGust)
            {
                WindManager.hasGusts = hasGust;
            }

            void CreateDictionaries()
            {
                // Each entry can be looked up by enum or by name; the values are the speeds
                // multiplied into the direction vector.
                intensityDict = new MultiKeyDictionary<EnvironmentParams.TIntensity, string, float>();
                intensityDict.Add(EnvironmentParams.TIntensity.NONE, "NONE", 0f);
                intensityDict.Add(EnvironmentParams.TIntensity.LOW, "LOW", 10f);
                intensityDict.Add(EnvironmentParams.TIntensity.MODERATE, "MODERATE", 30f);
                intensityDict.Add(EnvironmentParams.TIntensity.HIGH, "HIGH", 37f);

                // Compass names map onto vehicle-relative directions: NORTH is FRONT/forward, EAST
                // is RIGHT, WEST is LEFT, SOUTH is BACK.
                directionDict = new MultiKeyDictionary<WindDirection, string, Vector3>();
                directionDict.Add(WindDirection.FRONT, "NORTH", Vector3.forward);
                directionDict.Add(WindDirection.RIGHT, "EAST", Vector3.right);
                directionDict.Add(WindDirection.LEFT, "WEST", Vector3.left);
                directionDict.Add(WindDirection.BACK, "SOUTH", Vector3.back);

                spaceDict = new Dictionary<string, Space>
                {
                    { "WORLD", Space.World },
                    { "SELF", Space.Self }
                };
            }

            /// <summary>
            /// After this call the tables are null, so later wind configuration events or direction
            /// changes must not reach this instance.
            /// </summary>
            public void Dispose()
            {
                environment.OnWindConfiguration -= OnWindConfiguration;
                intensityDict.Clear();
                directionDict.Clear();
                spaceDict.Clear();
                intensityDict = null;
                directionDict = null;
                spaceDict = null;
            }
        }

        /// <summary>
        /// Each value is paired with a compass name and a unit vector in directionDict.
        /// </summary>
        public enum WindDirection
        {
            FRONT,
            BACK,
            LEFT,
            RIGHT
        }
        #endregion
    }
}
