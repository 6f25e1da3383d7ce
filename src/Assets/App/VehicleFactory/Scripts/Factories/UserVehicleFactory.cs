using UnityEngine;

namespace VehicleFactory
{
    /// <summary>Factory of the pieces shared by the whole user vehicle (the tractor and its trailers): the external camera pivots.</summary>
    public class UserVehicleFactory
    {
        private readonly UserVehiclePieceCollection pieces;

        public UserVehicleFactory(UserVehiclePieceCollection pieces)
        {
            this.pieces = pieces;
        }

        public int Id
        {
            get { return pieces.id; }
        }

        /// <summary>The pivots (Pivot components) of the cameras that look at the vehicle from outside.</summary>
        public GameObject IntantiateExternalCameraPivots()
        {
            return pieces.externalCameraPivotsPrefab.Get<GameObject>();
        }
    }
}
