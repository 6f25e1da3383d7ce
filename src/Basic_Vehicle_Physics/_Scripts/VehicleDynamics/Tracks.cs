/*
 * Passes left and right track inputs to a tracked vehicle controller, holding each at 0 while the
 * engine is not working. SetVehicle must run before any input call, since it supplies both the
 * controller and the engine.
 */
using UnityEngine;
using VehiclePhysics.Specialized;

namespace VehicleDynamics
{
    public class Tracks : IVehicleReliant, ITracks
    {
        VPTrackedVehicleController trackVehicleController;
        IEngine engine;

        public float LeftTrack { get; private set; }

        public float RightTrack { get; private set; }

		/// <summary>
		/// The int input is stored as a float; with the engine off it is replaced by 0, so the
		/// track gets no drive.
		/// </summary>
		public void SetLeftTrackInput(int input)
        {
            LeftTrack = IsOn() ? input : 0;
            trackVehicleController.leftTrackInput = LeftTrack;
        }

        public void SetRightTrackInput(int input)
        {
            RightTrack = IsOn() ? input : 0;
            trackVehicleController.rightTrackInput = RightTrack;
        }

        bool IsOn()
        {
            return engine.IsWorking();
        }

        public void SetVehicle(Vehicle vehicle)
        {
            trackVehicleController =
                (VPTrackedVehicleController)vehicle.VehicleBase;

            engine = vehicle.GetInteriorComponent<IEngine>();
        }
    }
}
