/*
 * Extends the motor user vehicle into a pickup with snow chains and a switchable transfer case.
 * InstantiateGadgets spawns the chains, sets their visibility from the parsed settings and
 * subscribes to environment changes. InitUserVehicleBehaviours mounts the chain visuals on the
 * wheels and subscribes to the transfer component's chain, transfer and differential events. Those
 * handlers change the VPVehicleController's differential ratio, torque-splitter stiffness, tire
 * peak friction and differential type. The weather flag set by OnEnvConfiguration decides whether
 * a chain toggle is accepted. Dispose removes every subscription.
 */
using TellaDor.Services;
using TellaDor.Services.EnvironmentService;
using UnityEngine;
using VehicleDynamics;
using VehicleFactory;
using VehiclePhysics;
using Zenject;

namespace TellaDor.Vehicles
{
    [RequireComponent(typeof(MotorVehicle))]
    public class UserVehiclePickup : UserVehicleMotor
    {
        [Inject]
        private IEnvironmentService environmentService;
        [Inject]
        private INetworkMessageService netService;

        //Gadgets
        //---------------------------------------
        public bool activeInclinometer;
        /// <summary>
        /// Whether the player has chains on; cleared whenever the weather is not snow or ice.
        /// </summary>
        public bool activeChains;
        /// <summary>
        /// While true, ChangeTransfer forces the broken ratio over whichever transfer mode is
        /// selected.
        /// </summary>
        public bool transmissionBroken;
        /// <summary>
        /// Set by OnEnvConfiguration; true for any weather other than SNOW or ICY.
        /// </summary>
        public bool incompatibleWeather;

        /// <summary>
        /// Created in InstantiateGadgets and reused by the behaviours and handlers below, so it
        /// must exist before InitUserVehicleBehaviours runs.
        /// </summary>
        private Chains chain;
        private ITransfer transfer;
        private VPVehicleController vehicleController;

        protected override void InstantiateGadgets(Transform p)
        {
            base.InstantiateGadgets(p);

            // Initial gadget states come from the parsed settings and may be overridden by the
            // weather callback just below.
            activeInclinometer = parsedSettings.inclinometer;
            activeChains = parsedSettings.chains;

            chain = motorVehicleFactory.InstantiateChains();
            p.AddChildAndResetItsLocalPositionAndRotation(chain.transform);
            chain.GetVisualLeft[0].enabled = activeChains;
            chain.GetVisualLeft[1].enabled = activeChains;
            chain.GetVisualRight[0].enabled = activeChains;
            chain.GetVisualRight[1].enabled = activeChains;
            chain.EnabledChains = activeChains;

            // Subscribe to environment configuration
            environmentService.OnEnvConfiguration += OnEnvConfiguration;
            // Subscribing first and then applying the current config if the service is ready means
            // the chain state is right whether the configuration came before or after spawning.
            if (environmentService.IsServiceReady) OnEnvConfiguration(environmentService.EnvironmentConfig);
        }

        protected override void InitUserVehicleBehaviours()
        {
            base.InitUserVehicleBehaviours();

            var descriptor = model3D.GetComponent<WheelsDescriptor>();
            // Each chain visual is parented to the first child of its wheel transform, index 0 on
            // axle 0 and index 1 on axle 1, so it follows the wheel.
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(descriptor.axles[0].leftWheel.wheel.GetChild(0), chain.GetVisualLeft[0].transform);
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(descriptor.axles[0].rightWheel.wheel.GetChild(0), chain.GetVisualRight[0].transform);
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(descriptor.axles[1].leftWheel.wheel.GetChild(0), chain.GetVisualLeft[1].transform);
            TransformUtils.AddChildAndResetItsLocalPositionAndRotation(descriptor.axles[1].rightWheel.wheel.GetChild(0), chain.GetVisualRight[1].transform);

            if (chain.GetSplashCollider.IsNotNull())
            {
                TransformUtils.AddChildAndResetItsLocalPositionAndRotation(vehiclePhysics.transform, chain.GetSplashCollider.transform);
            }

            transfer = Dynamics.GetInteriorComponent<ITransfer>();
            // The cast throws InvalidCastException if the physics component is not a
            // VPVehicleController; the handlers below depend on this reference.
            vehicleController = (VPVehicleController)vehiclePhysics;

            // Unsubscribed in Dispose.
            transfer.OnChains += ChangeChains;
            transfer.OnTransfer += ChangeTransfer;
            transfer.OnDifferential += ChangeDifferential;
        }

        protected override void ApplySerializedSettings()
        {
            base.ApplySerializedSettings();
            // Stalling is allowed when the setting asks for it or the gearbox is not automatic;
            // e.g. automatic with canStall false gives false, while a manual gearbox always gives
            // true.
            var canStall = serializedSettings.canStall || parsedSettings.gearboxType != Gearbox.Type.Automatic;
            dynamics.GetInteriorComponent<IEngine>().CanStall = canStall;
        }

        protected override void ApplyParsedSettings()
        {
            base.ApplyParsedSettings();

            if (serializedSettings.hasGearbox)
            {
                // Only vehicles with a gearbox get transmission settings applied.
                SetTransmission();
            }

            //Set aids always active for all human user vehicles
            SetAids(true, true, true);

        }

        private void ChangeChains()
        {
            // The toggle is ignored in incompatible weather, so activeChains stays false as
            // OnEnvConfiguration left it.
            if (!incompatibleWeather)
            {
                activeChains = !activeChains;
            }
            // Visibility and grip use the same condition, so chains only show and act when both
            // active and allowed.
            chain.GetVisualLeft[0].enabled = activeChains && !incompatibleWeather;
            chain.GetVisualLeft[1].enabled = activeChains && !incompatibleWeather;
            chain.GetVisualRight[0].enabled = activeChains && !incompatibleWeather;
            chain.GetVisualRight[1].enabled = activeChains && !incompatibleWeather;
            chain.EnabledChains = activeChains && !incompatibleWeather;

            if (incompatibleWeather)
            {
                // Tells the client why the toggle had no effect.
                netService.ClientSendErrorMessage(NetError.ENVIRONMENT);
            }
        }

        private void ChangeTransfer()
        {
            // Motor de doble traccion
            if (transfer.TransferPosition == TransferState.FourH)
            {
                // 4H
                vehicleController.differential.gearRatio = 4.1f;
                // 4H and 4L both couple the axles with stiffness 0.8; they differ in ratio and in
                // the second component of tire peak friction.
                vehicleController.torqueSplitter.stiffness = 0.8f;
                vehicleController.tireFriction.settings.peak = new Vector2(2.5f, 1.1f);
            }
            else if (transfer.TransferPosition == TransferState.FourL)
            {
                // 4L
                vehicleController.differential.gearRatio = 11.152f;
                vehicleController.torqueSplitter.stiffness = 0.8f;
                vehicleController.tireFriction.settings.peak = new Vector2(2.5f, 1.5f);
            }
            else
            {
                // 2Hi
                vehicleController.differential.gearRatio = 4.1f;
                // Zero stiffness leaves the torque splitter uncoupled in two-wheel mode.
                vehicleController.torqueSplitter.stiffness = 0f;
                vehicleController.tireFriction.settings.peak = new Vector2(2.5f, 1.1f);
            }

            if (transmissionBroken)
            {
                // A broken transmission overrides the ratio and stiffness of any mode but keeps
                // the tire friction the mode set.
                vehicleController.differential.gearRatio = 20f;
                vehicleController.torqueSplitter.stiffness = 0f;
            }
        }

        public void SetBrokenTransmission(bool broken)
        {
            transmissionBroken = broken;

            if (transmissionBroken)
            {
                // Only stiffness is cut here; the ratio changes only the next time ChangeTransfer
                // runs.
                vehicleController.torqueSplitter.stiffness = 0f;
            }
            else
            {
                // Reapplies the current mode's values now that the broken override no longer
                // applies.
                ChangeTransfer();
                if (transfer.TransferPosition != TransferState.TwoHi)
                {
                    vehicleController.torqueSplitter.stiffness = 0.8f;
                }
            }
        }

        private void ChangeDifferential()
        {
            // Locked while the block is engaged, otherwise a viscous differential.
            if (transfer.DifferentialBlock)
            {
                vehicleController.differential.type = Differential.Type.Locked;
            }
            else
            {
                vehicleController.differential.type = Differential.Type.Viscous;
            }
        }

        private void OnEnvConfiguration(IEnvironmentConfiguration environmentConfiguration)
        {
            // Chains are only allowed in snow or ice; in those conditions the player's current
            // choice is shown again.
            if (environmentConfiguration.CurrentWeather == EnvironmentParams.TWeather.SNOW ||
                environmentConfiguration.CurrentWeather == EnvironmentParams.TWeather.ICY)
            {
                chain.GetVisualLeft[0].enabled = activeChains;
                chain.GetVisualLeft[1].enabled = activeChains;
                chain.GetVisualRight[0].enabled = activeChains;
                chain.GetVisualRight[1].enabled = activeChains;
                chain.EnabledChains = activeChains;
                incompatibleWeather = false;
            }
            else
            {
                chain.GetVisualLeft[0].enabled = false;
                chain.GetVisualLeft[1].enabled = false;
                chain.GetVisualRight[0].enabled = false;
                chain.GetVisualRight[1].enabled = false;
                chain.EnabledChains = false;
                incompatibleWeather = true;
                // Leaving snow or ice also clears the player's choice, so chains start off when
                // snow returns.
                activeChains = false;
            }
        }

        public override void Dispose()
        {
            // Undoes the subscriptions from InstantiateGadgets and InitUserVehicleBehaviours
            // before the base cleanup.
            environmentService.OnEnvConfiguration -= OnEnvConfiguration;

            transfer.OnChains -= ChangeChains;
            transfer.OnTransfer -= ChangeTransfer;
            transfer.OnDifferential -= ChangeDifferential;
            base.Dispose();
        }
    }

}
