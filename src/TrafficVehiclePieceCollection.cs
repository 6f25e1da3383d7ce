/*
 * A serializable set of root, physics and 3D model pieces for one traffic vehicle id. Setup
 * registers the three pieces, keeps a list of those still pending, and starts loading each one.
 * OnPieceLoaded removes each loaded piece from the pending list and, once none remain, passes the
 * whole collection to the stored callback. Dispose releases every registered piece.
 */
using TellaDor.Services;
using System;
using System.Collections.Generic;
using UnityEngine;
using VehicleFactory;

[System.Serializable]
public class TrafficVehiclePieceCollection : GlobalPieceCollection
{
	#region PROPERTIES

	[SerializeField] private VehicleFactory.TrafficVehicleInfo.Id _id;
	public VehicleFactory.TrafficVehicleInfo.Id Id { get { return _id; } }

	[SerializeField] protected VehiclePiece _rootPrefab;
	public VehiclePiece RootPrefab { get { return _rootPrefab;}}

	[SerializeField] protected VehiclePiece _physicsPrefab;
	public VehiclePiece PhysicsPrefab { get { return _physicsPrefab;}}

	[SerializeField] protected VehiclePiece _model3DPrefab;
	public VehiclePiece Model3DPrefab { get { return _model3DPrefab;}}

    private Action<TrafficVehiclePieceCollection> onVehicleLoaded;

    #endregion PROPERTIES



    #region PUBLIC

    public void Setup(IGameObjectCreationService gameObjectCreationService, Action<TrafficVehiclePieceCollection> onVehicleLoaded)
	{
        RegisterAllPieces();

		// A copy, so removing loaded pieces leaves allPieces intact for Dispose.
		remainingPiecesToBeLoaded = new List<VehiclePiece>(allPieces);

        this.onVehicleLoaded = onVehicleLoaded;

		foreach (VehiclePiece piece in allPieces)
		{
			piece.SetSpawnServiceAndLoad(gameObjectCreationService, OnPieceLoaded);
		}
	}

	public void Dispose()
	{		
		// Returns early when no pieces were registered.
		if (allPieces == null) return;

		foreach (VehiclePiece piece in allPieces)
        {
            piece.Dispose();
        }
	}

	#endregion PUBLIC

	#region PROTECTED_INSTANCE_FUNCTIONS

	protected override void RegisterAllPieces()
    {
        allPieces = new List<VehiclePiece>();
            
        allPieces.Add(_rootPrefab);
        allPieces.Add(_physicsPrefab);
        allPieces.Add(_model3DPrefab);
    }

	#endregion PROTECTED_INSTANCE_FUNCTIONS


	#region PRIVATE_INSTANCE_CALLBACKS

	void OnPieceLoaded(VehiclePiece piece)
	{
		// The Contains check ignores notifications for pieces that are not pending, such as a
		// repeated one.
		if (remainingPiecesToBeLoaded.Contains(piece))
		{
			remainingPiecesToBeLoaded.Remove(piece);
		}

        if (remainingPiecesToBeLoaded.Count <= 0 && ObjectUtil.IsNotNull(onVehicleLoaded))
        {
            onVehicleLoaded(this);
        }
	}

	#endregion PRIVATE_INSTANCE_CALLBACKS
}
