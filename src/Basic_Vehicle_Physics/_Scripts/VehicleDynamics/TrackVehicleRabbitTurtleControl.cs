/*
 * Sets the maximum track rpm of a hydraulic tracked vehicle to turtleRpm in Turtle mode or
 * RabbitRpm in Rabbit mode, reusing the mode enum from RabbitTurtleControl. SetVehiclePhysics
 * casts the base, starts in Rabbit and applies it, and later changes go through SetMode.
 */
using UnityEngine;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class TrackVehicleRabbitTurtleControl : MonoBehaviour, IRabbitTurtleControl, IVehiclePhysicsReliant
    {
        VPHydraulicTrackedVehicleController vehicleController;

        public RabbitTurtleControl.Mode CurrentMode { get; private set; }

        public float turtleRpm = 7;
        public float RabbitRpm = 14;

        public void SetVehiclePhysics(VehiclePhysics.VehicleBase vehiclebase)
        {
            vehicleController = (VPHydraulicTrackedVehicleController)vehiclebase;
            CurrentMode = RabbitTurtleControl.Mode.Rabbit;
            OnModeChanged();
        }

        public void SetMode(RabbitTurtleControl.Mode newMode)
        {
            // Modes change only while the engine works, and maxTrackRpm is rewritten only when the
            // mode actually differs from the previous one.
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
            if (CurrentMode == RabbitTurtleControl.Mode.Turtle)
            {
                vehicleController.maxTrackRpm = turtleRpm;

            }
            else
            {
                vehicleController.maxTrackRpm = RabbitRpm;
            }
        }
    }
}
