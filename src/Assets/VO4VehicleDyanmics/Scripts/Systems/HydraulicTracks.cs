/*
 * Passes integer left and right track commands to a hydraulic tracked vehicle controller and
 * forces both to 0 while the engine is not working. SetVehicle must run before either setter.
 */
using UnityEngine;
using VehiclePhysics;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class HydraulicTracks : IVehicleReliant, ITracks
    {

        private VPHydraulicTrackedVehicleController trackVehicleController;
        private IEngine engine;

        public float LeftTrack { get; private set; }
        public float RightTrack { get; private set; }

        /******** Public Methods ********/
        public void SetLeftTrackInput(int input)
        {
            // The stored value is the one the controller received, so it reads 0, not the
            // requested input, while the engine is off.
            LeftTrack = IsOn() ? input : 0;
            trackVehicleController.leftTrackInput = LeftTrack;
        }

        public void SetRightTrackInput(int input)
        {
            RightTrack = IsOn() ? input : 0;
            trackVehicleController.rightTrackInput = RightTrack;
        }

        private bool IsOn()
        {
            return engine.IsWorking();
        }

        public void SetVehicle(Vehicle vehicle)
        {
            trackVehicleController = (VPHydraulicTrackedVehicleController)vehicle.VehicleBase;
            engine = vehicle.GetInteriorComponent<IEngine>();
        }
    }
}
