using UnityEngine;
using VehicleDynamics;

namespace VehicleFactory
{
    /// <summary>Factory of a motor vehicle: the common pieces plus fuel tank, camera pivots and rearview pivots.</summary>
    public class MotorVehicleFactory : VehicleFactory
    {
        private readonly MotorVehiclePieceCollection pieces;

        public MotorVehicleFactory(MotorVehiclePieceCollection pieces, ParsedSettings parsedSettings, SerializedSettings serializedSettings)
            : base(pieces, parsedSettings, serializedSettings)
        {
            this.pieces = pieces;
        }

        public BaseFuelTank InstantiateFuelTank()
        {
            return pieces.fuelTankPrefab.Get<BaseFuelTank>();
        }

        public CameraPivotDescritor InstantiateCameraPivot()
        {
            return pieces.cameraPivotPrefab.Get<CameraPivotDescritor>();
        }

        /// <summary>The pivots of the rearview mirrors (each one a RearviewDescriptor child).</summary>
        public GameObject InstantiateRearviewPivots()
        {
            return pieces.rearviewPivotsPrefab.Get<GameObject>();
        }
    }
}
