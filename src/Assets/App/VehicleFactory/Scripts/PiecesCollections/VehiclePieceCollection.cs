using System;

namespace VehicleFactory
{
    //Base de piezas para todos los vehículos, contiene las piezas minimas para poder cargar un vehiculo
    [Serializable]
    public abstract class VehiclePieceCollection : BaseVehiclePieceCollection
    {
        /// <summary>
        /// These are the minimal pieces any vehicle needs to load; subclasses add the pieces
        /// specific to their vehicle type.
        /// </summary>
        public VehiclePiece rootPrefab;
        public VehiclePiece physicsPrefab;
        public VehiclePiece model3DPrefab;
        public VehiclePiece cargoPrefab;
        public VehiclePiece behindJointPrefab;
        public VehiclePiece lightsPrefab;
        public VehicleDynamics.SerializedSettings serializedSettings;
    }
}
