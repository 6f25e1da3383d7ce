/*
 * Builds an ordinary motor vehicle from a MotorVehicleFactory. Create stores the factory's
 * settings and ID, then the base Create runs Instantiate. Instantiate spawns physics, cargo, fuel
 * tank, perception, model, windshield and camera pivot in a fixed order, then calls the
 * InstantiateGadgets hook. During Initialize it sets up the plate, colour mask, windshield, wheel
 * links and, for automatic gearboxes, parking and ramp behaviours. It also applies skin,
 * transmission, stall rule, load, aids and embedded systems from the parsed settings.
 */
using System;
using Assets.tellador.platform.VehicleDynamics.Scripts.User_Vehicle_Behaviours;
using EC_Framework;
using Perception;
using TellaDor.Services.AWSCamera;
using Sirenix.Utilities;
using UnityEngine;
using VehicleDynamics;
using VehicleDynamics.Breakdown;
using VehicleFactory;
using VehiclePhysics;
using CameraSettings = VehicleFactory.CameraSettings;
using Engine = VehiclePhysics.Engine;

namespace TellaDor.Vehicles {
    public class UserVehicleMotor : BaseUserVehicle {
        protected MotorVehicleFactory motorVehicleFactory;

        private WindshieldManager windshield;
        private PlateController plate;

        private BrakeAllWheelsOnParkingMode brakeAllWheelsOnParkingMode;
        private ColorMaskHandler colorMask;

        public override void Create(Transform t, VehicleFactory.VehicleFactory myFactory, BaseUserVehicle frontUserVehicle,
            VehicleFactory.VehicleFactory frontFactory) {
            // The factory must be a MotorVehicleFactory or the cast throws. Setup has to come
            // first because Create reads the settings it stores.
            Setup(t, (MotorVehicleFactory) myFactory);
            Create();
        }

        private void Setup(Transform p, MotorVehicleFactory motorVehicleFactory) {
            this.motorVehicleFactory = motorVehicleFactory;

            parent = p;
            parsedSettings = motorVehicleFactory.ParsedSettings;
            serializedSettings = motorVehicleFactory.SerializedSettings;
            Id = motorVehicleFactory.Id;

            SetVehicleFactory(motorVehicleFactory);
        }

        protected override void Instantiate() {
            InstantiateMotorVehicle();
            InstantiateGadgets(vehiclePhysics.transform);
        }

        private void InstantiateMotorVehicle() {
            // Order matters here. Physics must exist before anything is parented to it. The model
            // must come before the camera pivot, whose machinery override reads Model3D. Dynamics
            // and perception must be set before the braking area receives them. The object is
            // deactivated at the end until Initialize reactivates it.
            SetRootAndCacheComponents(parent);
            InstantiatePhysics(transform);
            InstantiateCargo(vehiclePhysics.transform);
            InstantiateFuelTank(vehiclePhysics.transform);
            InstantiatePerception(vehiclePhysics.transform);
            InstantiateModel(vehiclePhysics.transform);
            InstantiateWindshield(vehiclePhysics.transform);
            InstantiateCameraPivot(vehiclePhysics.transform);
            InitForceBehaviorOfTheBrakingArea(transform);
            SetActive(false);
        }

        private void InitForceBehaviorOfTheBrakingArea(Transform p) {
            // Looks only on this root object; a vehicle without BrakingAreaForce skips this step.
            var brakingAreaForce = transform.GetComponent<BrakingAreaForce>();
            if (brakingAreaForce.IsNotNull()) {
                brakingAreaForce.Init(perceptionController, dynamics);
            }
        }

        protected override void InstantiateCargo(Transform p) {
            if (serializedSettings.CargoSettings.hasCargo) {
                base.InstantiateCargo(p);
            }
        }

        private void InstantiateFuelTank(Transform p) {
            BaseFuelTank tank = motorVehicleFactory.InstantiateFuelTank();
            p.AddChildAndResetItsLocalPositionAndRotation(tank.transform);
        }

        private void InstantiatePerception(Transform p) {
            VehiclePerceptionController t = motorVehicleFactory.InstantiatePerception();
            p.AddChildAndResetItsLocalPositionAndRotation(t.transform);
            perceptionController = t;
        }

        private void InstantiateWindshield(Transform p) {
            windshield = motorVehicleFactory.InstantiateWindshield();
            p.AddChildAndResetItsLocalPositionAndRotation(windshield.transform);

            // Registered in the interior cache, so GetComponentInVehicle for IWindshield returns
            // it without a search.
            AddInteriorComponent(typeof(IWindshield), windshield);
        }

        protected virtual void InstantiateCameraPivot(Transform p) {
            CameraPivotDescritor cameraPivotDescritor = motorVehicleFactory.InstantiateCameraPivot();
            p.AddChildAndResetItsLocalPositionAndRotation(cameraPivotDescritor.transform);
        }

        protected virtual void InstantiateGadgets(Transform p) { }

        /// <summary>
        /// The parking-brake behaviour and ramp handling are added only when the dynamics has an
        /// automatic gearbox.
        /// </summary>
        protected override void InitUserVehicleBehaviours() {
            plate = new PlateController(model3D);
            plate.Create();

            colorMask = new ColorMaskHandler(model3D);
            colorMask.Create();

            windshield.Init(Model3D);

            ResolvePropulsion();
            ResolveOtherDescriptors();

            IGearbox gearbox = dynamics.GetInteriorComponent<IGearbox>();
            if (gearbox.IsNotNull() && gearbox.IsAutomatic()) {
                brakeAllWheelsOnParkingMode = new BrakeAllWheelsOnParkingMode(dynamics, null);
                AddUserVehicleBehaviour(brakeAllWheelsOnParkingMode);
                ResolveRamp();
            }
        }

        protected override void ApplyParsedSettings() {
            SetSkin();
            SetTransmission();

            // Only a manual gearbox can stall here; an automatic or any other type cannot.
            bool canStall = parsedSettings.gearboxType == Gearbox.Type.Manual;
            
            dynamics.GetInteriorComponent<IEngine>().CanStall = canStall;

            if (serializedSettings.CargoSettings.hasCargo) {
                SetLoad();
            }

            SetAids(true, true, true);
            SetEmbeddedSystems();
        }

        /// <summary>
        /// vehiclePhysics must be a VPVehicleController or the cast throws. Automatic switches to a
        /// torque converter and raises the idle throttle cap to 0.8. Manual uses a disk clutch and
        /// turns auto-shift off. Other gearbox types only get their type set.
        /// </summary>
        protected void SetTransmission() {
            VPVehicleController vpc = (VPVehicleController) vehiclePhysics;

            vpc.gearbox.type = parsedSettings.gearboxType;

            if (vpc.gearbox.type == Gearbox.Type.Automatic) {
                vpc.clutch.type = Engine.ClutchType.TorqueConverter;
                vpc.data.Set(Channel.Input, 6, 1);
                vpc.engine.maxIdleThrottle = 0.8f;
                //FONTE http://www.uniumit.com.br/p-1id25-kit-conversao-para-cambio-automatico-o-que-e.html
                //Entre 0,5 (baixo) e 0,8 (alto)
            }
            else if (vpc.gearbox.type == Gearbox.Type.Manual) {
                vpc.clutch.type = Engine.ClutchType.DiskFriction;
                vpc.gearbox.autoShift = false;
            }
        }

        /// <summary>
        /// Copies the parsed flags for cruise control, speed limiter, blind-spot sensor and parking
        /// sensor.
        /// </summary>
        private void SetEmbeddedSystems() {
            var speedControlDevice = dynamics.GetInteriorComponent<ISpeedControlDevice>();

            speedControlDevice.SetCruiseControlEnabled(parsedSettings.cruiseControl);
            speedControlDevice.SetSpeedLimiterEnabled(parsedSettings.speedLimiter);

            perceptionController.IsBlindSpotSensorEnabled = parsedSettings.blindSpotSensor;
            perceptionController.IsParkingSensorEnabled = parsedSettings.parkingSensor;
        }

        private void ResolveRamp() {
            var rampControl = dynamics.GetInteriorComponent<IRampControl>();
            var descriptor = model3D.GetComponent<RampDescriptor>();

            // A handler is added only when both the ramp control and the model's RampDescriptor
            // exist.
            if (rampControl != null && descriptor != null) {
                AddUserVehicleBehaviour(new RampAnimatorHandler(rampControl, descriptor));
            }
        }

        public override void DisablePhysics() {
            base.DisablePhysics();
            // After the base disables physics, an input channel value is written to the physics
            // data.
            vehiclePhysics.data.Set(Channel.Input, 9, -1);
        }

        public override void Dispose() {
            // Releases the windshield created in InstantiateWindshield.
            windshield.Dispose();
        }
    }
}
