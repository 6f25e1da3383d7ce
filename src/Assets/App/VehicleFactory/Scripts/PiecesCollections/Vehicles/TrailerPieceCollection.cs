using System;

namespace VehicleFactory
{
    //Piezas del remolque, contiene la pieza de FrontJoint
    [Serializable]
    public class TrailerPieceCollection : VehiclePieceCollection
    {
        /// <summary>
        /// Only trailer collections carry a front joint piece.
        /// </summary>
        public VehiclePiece frontJointPrefab;
    }
}
