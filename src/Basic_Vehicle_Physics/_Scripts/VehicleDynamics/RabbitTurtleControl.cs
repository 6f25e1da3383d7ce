/*
 * Switches a wheeled vehicle's speed limiter between Turtle mode, which caps speed at
 * turtleSpeedInKmH, and Rabbit mode, which turns the cap off. SetVehiclePhysics must run first: it
 * casts the given base to VPVehicleController, starts in Rabbit and applies it, and SetMode
 * handles later switches.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public class RabbitTurtleControl : MonoBehaviour, IRabbitTurtleControl, IVehiclePhysicsReliant
    {
        VehiclePhysics.VPVehicleController vehicleController;

        public Mode CurrentMode { get; private set; }

        public float turtleSpeedInKmH = 25;

        public enum Mode
        {
            Turtle,
            Rabbit,
        }

        public void SetVehiclePhysics(VehiclePhysics.VehicleBase vehiclebase)
        {
            vehicleController = (VehiclePhysics.VPVehicleController)vehiclebase;
            CurrentMode = Mode.Rabbit;
            OnModeChanged();
            // The value is divided by 3.6, so 25 km/h becomes about 6.94 m/s; Rabbit is applied
            // before this, so the limit is only written on a later switch to Turtle.
            turtleSpeedInKmH /= 3.6f; 
        }

        public void SetMode(Mode newMode)
        {
            // While the engine is not working, the request is ignored and CurrentMode keeps its
            // old value.
            if (Utils.IsEngineWorking(vehicleController))
            {
                var lastMode = CurrentMode;
                CurrentMode = newMode;

                if (lastMode != CurrentMode)
                {
                    OnModeChanged();
                }
            }
        }

        void OnModeChanged()
        {
            if (CurrentMode == Mode.Turtle)
            {
                vehicleController.speedControl.speedLimiter = true;
                vehicleController.speedControl.speedLimit = turtleSpeedInKmH;

            }
            else
            {
                vehicleController.speedControl.speedLimiter = false;
            }
        }
    }
}
