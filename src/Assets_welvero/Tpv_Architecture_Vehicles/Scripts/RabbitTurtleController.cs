/*
 * Switches a VPVehicleController's differential between a stored base ratio and that ratio
 * multiplied by turtleRatioModifier. The base ratio is captured when SetVehiclePhysics binds the
 * vehicle, so that call must come first. OnModeChanged fires only when the mode actually changes.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics {
    /// <summary>
    /// Changes the behaviour of the vehicle transforming it into a fast ride or a rock crawler.
    /// </summary>
    [System.Obsolete("Use RabbitTurtleControl")]
    public class RabbitTurtleController : MonoBehaviour, IRabbitTurtleController {
        [SerializeField] float turtleRatioModifier = 2.0f;
        float rabbitDifferentRatio;
        bool isTurtle = false;

        VPVehicleController vehicleController;
        public bool IsTurtle { get => isTurtle; }
        public bool IsRabbit { get => !isTurtle; }

        public event System.Action OnModeChanged;

        public void SetVehiclePhysics(VehicleBase vehiclebase) {
            // A direct cast, so a vehicle base of another type throws InvalidCastException.
            vehicleController = (VPVehicleController)vehiclebase;
            rabbitDifferentRatio = vehicleController.differential.gearRatio;
            isTurtle = false;
        }

        public void SetRabbitMode() {
            bool previousMode = isTurtle;
            isTurtle = false;
            vehicleController.differential.gearRatio = rabbitDifferentRatio;
            if (previousMode) {
                OnModeChanged?.Invoke();
            }
        }

        public void SetTurtleMode() {
            bool previousMode = IsRabbit;
            isTurtle = true;
            // The turtle ratio is always computed from the captured base, so repeated calls do not
            // compound. For example, a base of 3.0 with the default modifier gives 6.0.
            vehicleController.differential.gearRatio = rabbitDifferentRatio * turtleRatioModifier;
            if (previousMode) {
                OnModeChanged?.Invoke();
            }
        }

        public void ToggleMode() {
            if (IsTurtle) {
                SetRabbitMode();
            }
            else {
                SetTurtleMode();
            }
        }
    }
}
