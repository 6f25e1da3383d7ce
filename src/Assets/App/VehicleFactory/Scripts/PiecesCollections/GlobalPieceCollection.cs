using System;
using System.Collections.Generic;
using System.Reflection;

namespace VehicleFactory
{
    /// <summary>
    /// Base of every collection of vehicle pieces (user vehicles, trailers, traffic vehicles): the pieces it is made
    /// of and those still loading.
    /// </summary>
    [Serializable]
    public abstract class GlobalPieceCollection
    {
        /// <summary>Pieces of the collection, filled by RegisterAllPieces.</summary>
        protected List<VehiclePiece> allPieces;

        /// <summary>Pieces whose load has not finished yet.</summary>
        protected List<VehiclePiece> remainingPiecesToBeLoaded;

        /// <summary>
        /// Fills allPieces with every VehiclePiece field of the collection that is set. Collections that know
        /// their pieces list them explicitly instead.
        /// </summary>
        protected virtual void RegisterAllPieces()
        {
            allPieces = new List<VehiclePiece>();
            for (Type type = GetType(); type != null && type != typeof(GlobalPieceCollection); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.FieldType == typeof(VehiclePiece) && field.GetValue(this) is VehiclePiece piece && !allPieces.Contains(piece))
                    {
                        allPieces.Add(piece);
                    }
                }
            }
        }
    }
}
