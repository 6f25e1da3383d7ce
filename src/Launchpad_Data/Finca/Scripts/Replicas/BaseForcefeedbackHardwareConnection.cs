/*
 * Connects hardware force feedback output to the main vehicle. Zenject injects the vehicle, output
 * and orchestrator services; the class then subscribes to the vehicle-ready event and registers
 * for scene finalisation. On vehicle ready it caches the main vehicle's sensor controller and
 * calls the subclass Init, and Update forwards to UpdateHardwareFeedback while isReady holds.
 */
using TellaDor.Services;
using UnityEngine;
using VehicleDynamics.Sensor;
using Zenject;

namespace VehicleDynamics
{
    public abstract class BaseForcefeedbackHardwareConnection :
        MonoBehaviour, IFinalizeInScene
    {
        protected IVehicleService vehicleService;
        protected IOutputService hardwareConnection;
        protected IOrchestrator orchestrator;
        protected ISensorController mainVehicleSensorController;

        protected bool isReady;
    #region ExposedMonobehavoiurs

        /// <summary>
        /// Zenject calls this method; the services must be stored before the subscriptions, because
        /// OnVehicleReady and FinalizeInScene use them.
        /// </summary>
        [Inject]
        private void Inject(
            IVehicleService vehicleService,
            IOutputService hardwareConnection,
            IOrchestrator orchestrator)
        {
            this.vehicleService = vehicleService;
            this.hardwareConnection = hardwareConnection;
            this.orchestrator = orchestrator;

            vehicleService.SubscribeVehicleReady(OnVehicleReady);
            SubscribeToFlow(orchestrator);
        }

        public void SubscribeToFlow(IOrchestrator orchestrator)
        {
            orchestrator.SubscribeFinalizeInScene(this);
        }

        protected virtual void OnVehicleReady()
        {

            // GetInteriorComponent returns null while the main vehicle's dynamics are not ready,
            // so subclasses see a null sensor controller then.
            mainVehicleSensorController = vehicleService.MainVehicle.Dynamics.GetInteriorComponent<ISensorController>();


            Init();
        }
    #endregion
    #region Methods to implement

        public abstract void UpdateHardwareFeedback();

        public abstract void Init();
        public abstract void Finish();
    #endregion
        /// <summary>
        /// Nothing here sets isReady to true, so UpdateHardwareFeedback runs only after a subclass
        /// sets it.
        /// </summary>
        void Update()
        {
            if (!IsReady()) return;

            UpdateHardwareFeedback();

        }

        protected virtual bool IsReady()
        {
            return isReady;
        }

        public void FinalizeInScene()
        {
            // isReady is cleared before Finish, so Update stops sending feedback from the next
            // frame.
            isReady = false;
            Finish();
        }
    }
}
