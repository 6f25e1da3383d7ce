/*
 * Builds and drives a user-controlled vehicle in stages. A subclass's Create calls the protected
 * Create. That method checks for a UserVehicleBehaviourManager, runs the subclass's Instantiate to
 * spawn physics, model and cargo through the vehicle factory, and leaves the component disabled.
 * Initialize then activates the object, applies the physics integration and settings, wires
 * behaviours and dependencies, and waits on VehicleReadyHelper. Its OnReady callback re-enables
 * physics and this component, so Update and FixedUpdate start ticking the behaviours. Component
 * lookups are cached per type in a dictionary that subclasses also fill, and physics can later be
 * toggled with EnablePhysics and DisablePhysics.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.tellador.platform.VehicleDynamics.Scripts.User_Vehicle_Behaviours;
using Perception;
using TellaDor.Gameplay.CCTV.CCTVSystem.Scripts;
using TellaDor.Services.AWSCamera;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehicleFactory;
using VehiclePhysics;
using Zenject;
using CameraSettings = VehicleFactory.CameraSettings;

namespace TellaDor.Vehicles {
    [DisallowMultipleComponent]
    public abstract class BaseUserVehicle : MonoBehaviour, IUserVehicle {
        /// <summary>
        /// Cache from a requested type to the found object. AddInteriorComponent fills it, and so
        /// does GetComponentInVehicle on its first hit. Adding a type key twice throws from
        /// Dictionary.Add.
        /// </summary>
        private Dictionary<Type, object> interiorComponents;
        private List<IUserVehicleBehaviourDeprecated> userVehicleBehaviours;
        /// <summary>
        /// Set only after Instantiate returns; GetComponentInVehicle throws until then.
        /// </summary>
        private bool instantiateCompleted;

        /// <summary>
        /// Stored by Initialize and invoked when OnReady runs; it may be null, which OnReady
        /// checks.
        /// </summary>
        private Action readyCallback;

        private VehicleFactory.VehicleFactory vehicleFactory;

        protected VehicleDynamics.Vehicle dynamics;
        protected Transform parent;
        protected VehicleBase vehiclePhysics;
        protected VPPIntegration vehicleIntegration;

        protected GameObject model3D;
        protected ParsedSettings parsedSettings;
        protected SerializedSettings serializedSettings;
        protected IVehiclePerceptionController perceptionController;
        protected IBreakdownController breakdownController;

        protected VehicleReadyHelper vehicleReadyHelper;

        protected UserVehicleBehaviourManager behaviourManager;

        public abstract void Create(Transform transform, VehicleFactory.VehicleFactory myFactory,
            BaseUserVehicle frontUserVehicle, VehicleFactory.VehicleFactory frontFactory);

        protected abstract void Instantiate();

        public int Id { get; protected set; }

        /// <summary>
        /// Points at the spawned physics object's transform, not at this component's own transform.
        /// It stays unset until InstantiatePhysics runs.
        /// </summary>
        public Transform Transform { get; private set; }

        public IVehiclePerceptionController PerceptionController {
            get { return perceptionController; }
        }

        public IBreakdownController BreakdownController {
            get { return breakdownController; }
        }

        public VehicleDynamics.IVehicle Dynamics {
            get { return dynamics; }
        }

        public GameObject Model3D {
            get { return model3D; }
        }

        protected void SetVehicleFactory(VehicleFactory.VehicleFactory vF) {
            vehicleFactory = vF;
        }

        public bool IsReady {
            get { return vehicleReadyHelper.IsReady; }
        }

        public bool PhysicsEnabled { get; protected set; }


        /// <summary>
        /// Must run after the subclass has set the factory and settings, because Instantiate reads
        /// them. Disabling the component at the end keeps Update and FixedUpdate from running
        /// before OnReady.
        /// </summary>
        protected void Create() {
            interiorComponents = new Dictionary<Type, object>();
            vehicleReadyHelper = new VehicleReadyHelper();

            userVehicleBehaviours = new List<IUserVehicleBehaviourDeprecated>();

            behaviourManager = GetComponentInChildren<UserVehicleBehaviourManager>();

            if (behaviourManager == null) {
                throw new System.NullReferenceException(
                    "UserVehicleBehaviourManager is now mandatory. Please add to the vehicle root");
            }

            behaviourManager.InitMyself();

            Instantiate();

            instantiateCompleted = true;

            enabled = false;
        }

        /// <summary>
        /// Parents this root under p and caches the dynamics and breakdown controller. The dynamics
        /// component must be on this same object, or the breakdown lookup dereferences null.
        /// </summary>
        protected virtual void SetRootAndCacheComponents(Transform p) {
            p.AddChild(transform);

            dynamics = GetComponent<VehicleDynamics.Vehicle>();

            breakdownController = dynamics.GetComponent<BaseBreakdownController>();
        }

        /// <summary>
        /// The physics object starts kinematic with contact processing off, so it stays put until
        /// EnablePhysics. Transform then tracks this object.
        /// </summary>
        protected virtual void InstantiatePhysics(Transform p) {
            vehicleIntegration = vehicleFactory.InstantiatePhysics();

            vehiclePhysics = vehicleIntegration.vehicle;

            p.AddChild(vehiclePhysics.transform);

            vehiclePhysics.disableContactProcessing = true;
            vehiclePhysics.cachedRigidbody.isKinematic = true;

            Transform = vehiclePhysics.transform;
        }

        protected virtual void InstantiateModel(Transform p) {
            model3D = vehicleFactory.InstantiateGraphics();

            p.AddChildAndResetItsLocalPositionAndRotation(model3D.transform);
        }

        protected virtual void InstantiateCargo(Transform p) {
            var cargo = vehicleFactory.InstantiateCargo();

            p.AddChildAndResetItsLocalPositionAndRotation(cargo.transform);
        }

        /// <summary>
        /// Order matters here. The object is reactivated first because the subclass deactivated it
        /// at the end of Instantiate. Settings are applied before behaviours read them. The physics
        /// component stays disabled until VehicleReadyHelper reports ready and OnReady turns it and
        /// this component back on.
        /// </summary>
        public void Initialize(Action readyCallback) {
            this.readyCallback = readyCallback;

            SetActive(true);

            vehicleIntegration.Apply();
            dynamics.SetVehiclePhysics(vehiclePhysics);

            ApplySerializedSettings();
            ApplyParsedSettings();

            InitUserVehicleBehaviours();
            behaviourManager.InitWithDependencies();
            InjectDependencies();

            vehiclePhysics.enabled = false;

            vehicleReadyHelper.Initialize(serializedSettings, dynamics, OnReady);
        }

        private void OnReady() {
            vehiclePhysics.enabled = true;
            enabled = true;

            if (readyCallback != null) {
                readyCallback();
            }
        }

        /// <summary>
        /// Calls SetUserVehicle with this vehicle on every child component that implements
        /// IUserVehicleReliant.
        /// </summary>
        private void InjectDependencies() {
            DependencySolver toInject =
                new DependencySolver(this.gameObject, DependencySolver.WhereToInject.Childrens);
            toInject.AddDependency(typeof(IUserVehicleReliant), "SetUserVehicle", this);
            toInject.Inject();
        }

        protected virtual void ApplySerializedSettings() {
            var serializedSettingsReceivers = transform.GetInterfacesInChildren<ISerializedSettingsReceiver>();

            foreach (var serializedSettingsReceiver in serializedSettingsReceivers) {
                serializedSettingsReceiver.ApplySettings(serializedSettings);
            }
        }

        /// <summary>
        /// Hook for subclasses; Initialize runs it right after ApplySerializedSettings.
        /// </summary>
        protected virtual void ApplyParsedSettings() {
        }

        /// <summary>
        /// Hook for subclasses; Initialize runs it before the behaviour manager's
        /// InitWithDependencies.
        /// </summary>
        protected virtual void InitUserVehicleBehaviours() {
        }

        protected void ResolvePropulsion() {
            PropulsionTypeHelper.Solve(serializedSettings.propulsionType, model3D, vehicleIntegration);
        }

        protected void ResolveOtherDescriptors() {
            foreach (var descriptor in model3D.GetComponents<OptionalGameObjectsDescriptor>()) {
                descriptor.Apply();
            }
        }

        protected void SetActive(bool isActive) {
            gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Copies the parsed load percentage, the lateral, vertical and longitudinal positions and
        /// the viscosity into the dynamics cargo component. Viscosity is set before the load.
        /// </summary>
        protected void SetLoad() {
            var loadPercentage = parsedSettings.loadPercentage;
            var lateralPosition = parsedSettings.lateralLoadPosition;
            var verticalLoadPosition = parsedSettings.verticalLoadPosition;
            var longitudinalLoadPosition = parsedSettings.longitudinalLoadPosition;

            var viscosityMode = parsedSettings.viscosity;

            var cargoManager = dynamics.GetInteriorComponent<VehicleDynamics.ICargo>();

            cargoManager.SetViscosity(viscosityMode);
            cargoManager.SetLoad(loadPercentage, lateralPosition, verticalLoadPosition, longitudinalLoadPosition);
        }

        protected void SetSkin() {
            model3D.GetComponent<VehicleMeshDescriptor>().SetSkinById(parsedSettings.skin);
        }


        /// <summary>
        /// Each flag decides whether that aid is touched at all. When it is, the parsed setting
        /// drives both its enabled and its active state, so a true flag with a false setting
        /// switches the aid off.
        /// </summary>
        protected void SetAids(bool hasAbs, bool hasAsr, bool hasEsp) {
            var aids = dynamics.GetInteriorComponent<VehicleDynamics.IAids>();

            if (hasAbs) {
                var abs = parsedSettings.abs;
                aids.SetAbsEnabled(abs);
                aids.SetAbsActive(abs);
            }

            if (hasAsr) {
                var asr = parsedSettings.asr;
                aids.SetAsrEnabled(asr);
                aids.SetAsrActive(asr);
            }

            if (hasEsp) {
                var esp = parsedSettings.esp;
                aids.SetEspEnabled(esp);
                aids.SetEspActive(esp);
            }
        }


        /// <summary>
        /// Setting parent keeps the world pose, so the local position and rotation are saved and
        /// reapplied to keep the same offsets relative to the physics object. Example: a child at
        /// local (0,1,2) stays at local (0,1,2) under the physics transform.
        /// </summary>
        public virtual void AddChild(Transform t) {
            var localPosition = t.localPosition;
            var localRotation = t.localRotation;

            t.parent = vehiclePhysics.transform;

            t.localPosition = localPosition;
            t.localRotation = localRotation;
        }


        /// <summary>
        /// Checks this object itself and its active descendants.
        /// </summary>
        public bool IsChild(Transform t) {
            return GetComponentsInChildren<Transform>().Any(child => child == t);
        }


        protected void AddInteriorComponent(Type type, System.Object o) {
            interiorComponents.Add(type, o);
        }

        protected void AddUserVehicleBehaviour(IUserVehicleBehaviourDeprecated behaviourDeprecated) {
            userVehicleBehaviours.Add(behaviourDeprecated);
        }


        /// <summary>
        /// The first call for a type searches the children, inactive ones included, and caches a
        /// non-null hit; later calls return the cached object. A miss is not cached, so the next
        /// call searches again and returns the type's default.
        /// </summary>
        public T GetComponentInVehicle<T>() {
            if (instantiateCompleted) {
                System.Object cache;

                if (interiorComponents.TryGetValue(typeof(T), out cache)) {
                    return (T) cache;
                }

                var component = GetComponentInChildren<T>(true);
                if (component != null) {
                    AddInteriorComponent(typeof(T), component);
                }

                return component;
            }

            throw new UserVehicleSpawnException();
        }


        /// <summary>
        /// Requires the stricter ready state rather than just a finished Instantiate, and its
        /// results are never cached.
        /// </summary>
        public T[] GetComponentsInVehicle<T>() {
            if (IsReady) {
                return GetComponentsInChildren<T>(true);
            }

            throw new UserVehicleSpawnException();
        }

        /// <summary>
        /// Reverses the kinematic and contact settings from InstantiatePhysics and refreshes the
        /// dynamics dependencies before flagging physics as enabled.
        /// </summary>
        public virtual void EnablePhysics() {
            vehiclePhysics.cachedRigidbody.isKinematic = false;
            SetActive(true);
            vehiclePhysics.disableContactProcessing = false;
            dynamics.RefreshInternalDependencies();

            PhysicsEnabled = true;
        }


        /// <summary>
        /// Repositions twice. The first move applies the rotation so Transform.forward is current.
        /// The second moves the vehicle back along forward by the front's local z. Example: with a
        /// front z of 2, the root ends 2 units behind position, which puts the front on it.
        /// </summary>
        public virtual void SetPosition(Vector3 position, Quaternion rotation) {
            dynamics.Reposition(position, rotation);

            //armengue para manter o nariz do veiculo na posição original apresentada
            var zFrontLocalPosition = dynamics.VehicleSizeQuery.LocalFrontPosition.z;
            var newPosition = position - (zFrontLocalPosition * Transform.forward);

            dynamics.Reposition(newPosition, rotation);
        }

        /// <summary>
        /// Mirror of EnablePhysics, except that it also deactivates the whole object.
        /// </summary>
        public virtual void DisablePhysics() {
            vehiclePhysics.cachedRigidbody.isKinematic = true;
            PhysicsEnabled = false;
            SetActive(false);
            vehiclePhysics.disableContactProcessing = true;
        }


        public virtual void Dispose() {
        }


        /// <summary>
        /// Behaviours in the list tick in insertion order before the manager, and FixedUpdate keeps
        /// the same order.
        /// </summary>
        void Update() {
            for (var i = 0; i < userVehicleBehaviours.Count; i++) {
                userVehicleBehaviours[i].OnUpdate();
            }

            behaviourManager.OnUpdate();
        }

        void FixedUpdate() {
            for (var i = 0; i < userVehicleBehaviours.Count; i++) {
                userVehicleBehaviours[i].OnFixedUpdate();
            }

            behaviourManager.OnFixedUpdate();
        }
    }
}
