namespace TellaDor.Services
{
    using UnityEngine;
    using VehicleDynamics;
    using VehiclePhysics;

    /// <summary>
    /// Adherence of the user vehicle's tires: an icy/adherent modifier of the exercise lowers the tire friction peak
    /// of the main vehicle (BadAdherence) until it is removed (OriginalAdhenrence).
    /// </summary>
    public class PhysicAdherenceManager : MonoBehaviour
    {
        [Tooltip("Tire friction peak multiplier while the adherence is bad.")]
        [SerializeField, Range(0f, 1f)]
        private float badAdherenceFactor = 0.35f;

        private IVehicleService vehicleService;
        private VPVehicleController vehicleController;
        private float originalPeak;
        private bool isBad;

        public bool IsBadAdherence
        {
            get { return isBad; }
        }

        public void Init(IVehicleService vehicleService)
        {
            this.vehicleService = vehicleService;
            vehicleController = FindController();
            if (vehicleController != null)
            {
                originalPeak = vehicleController.tireFriction.settings.peak.y;
            }
        }

        public void BadAdherence()
        {
            if (isBad || vehicleController == null)
            {
                return;
            }

            // The peak now may include the chains' grip: keep it as the one to restore.
            originalPeak = vehicleController.tireFriction.settings.peak.y;
            SetPeak(originalPeak * badAdherenceFactor);
            isBad = true;
        }

        public void OriginalAdhenrence()
        {
            if (!isBad || vehicleController == null)
            {
                return;
            }

            SetPeak(originalPeak);
            isBad = false;
        }

        private void SetPeak(float value)
        {
            Vector2 peak = vehicleController.tireFriction.settings.peak;
            peak.y = value;
            vehicleController.tireFriction.settings.peak = peak;
        }

        private VPVehicleController FindController()
        {
            if (vehicleService == null || vehicleService.MainVehicle == null)
            {
                return null;
            }

            var controller = vehicleService.MainVehicle.GetComponentInVehicle<VPVehicleController>();
            if (controller == null && vehicleService.MainVehicle.Transform != null)
            {
                controller = vehicleService.MainVehicle.Transform.GetComponentInChildren<VPVehicleController>();
            }

            return controller;
        }
    }
}
