/*
 * Extends the shared vehicle piece set with the pieces a motor vehicle adds: a fuel tank,
 * perception, camera pivots, rearview pivots, a windshield, a driving camera pivot and two gadget
 * slots.
 */
using System;
using UnityEngine.Serialization;

namespace VehicleFactory
{
    //Piezas de Motor Vehicle, entre otras queda fuelTank
    [Serializable]
    public class MotorVehiclePieceCollection : VehiclePieceCollection
    {
        public VehiclePiece fuelTankPrefab;
        public VehiclePiece perceptionPrefab;
        public VehiclePiece cameraPivotPrefab;
        public VehiclePiece rearviewPivotsPrefab;
        /// <summary>
        /// Data saved under the field name rainPrefab loads into windshieldPrefab.
        /// </summary>
        [FormerlySerializedAs("rainPrefab")]

        public VehiclePiece windshieldPrefab;
        public VehiclePiece piDrivingCameraPivotPrefab;
        public VehiclePiece gadget0Prefab;
        public VehiclePiece gadget1Prefab;
    }
}
