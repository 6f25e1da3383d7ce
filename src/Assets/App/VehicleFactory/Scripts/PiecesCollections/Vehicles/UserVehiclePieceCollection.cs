/*
 * Holds a named, id-tagged set with only an external camera pivots piece.
 */
using System;

namespace VehicleFactory
{
    [Serializable]
    public class UserVehiclePieceCollection : BaseVehiclePieceCollection
    {
        public VehiclePiece externalCameraPivotsPrefab;
    }
}
