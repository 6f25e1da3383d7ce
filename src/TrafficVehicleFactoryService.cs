/*
 * A scene service that holds serialized piece collections for traffic vehicles and builds them on
 * request through a TrafficVehicleFactory. InitializeInScene reports a fatal failure if another
 * instance exists; otherwise it creates the factory and sets it up. OnFactoryLoaded marks the
 * service ready or failed, depending on the factory's IsReady. Create looks up a collection by id
 * and forwards it with the callback, and FinalizeInScene disposes every collection.
 */
using TellaDor;
using TellaDor.Services;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VehicleFactory;
using Zenject;

public class TrafficVehicleFactoryService : MonoService, ITrafficVehicleFactoryService
{
	#region PROPERTIES

	[Inject] 
    IGameObjectCreationService _gameObjectCreationService;
    [Inject] 
    DiContainer _container;

    private TrafficVehicleFactory _trafficVehicleFactory;

	public TrafficVehicleFactory TrafficVehicleFactory { get { return _trafficVehicleFactory; } }

	[SerializeField] 
	List<TrafficVehiclePieceCollection> _trafficvehicles;

    public override event ServiceReady OnServiceReady;
    public override event ServiceInitializationFailed OnServiceFailed;

    #endregion PROPERTIES

    #region ISceneService
    public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
    {
		// A true result from CheckInstance is reported as a duplicate service, and no factory is
		// created.
		if (CheckInstance())
		{
			if(OnServiceFailed != null)
			{
				OnServiceFailed(this, (int)ExceptionError.SERVICE_NOT_UNIQUE, (int)SeverityError.FATAL, string.Format("Service {0} has been instanced twice", ServiceName));
			}

			return;
		}

		_trafficVehicleFactory = new TrafficVehicleFactory(_gameObjectCreationService, _container);

		//Esta llamada internamente hace que se cargue el 3d del vehículo. Una vez cargado se llama al delegado con el que hemos inicializado el factory
		_trafficVehicleFactory.Setup(_gameObjectCreationService, OnFactoryLoaded);

	}

	private void OnFactoryLoaded( BaseTrafficVehicleFactory  vehicleFactory)
	{
		if (_trafficVehicleFactory.IsReady())
		{
			IsServiceReady = true;

			if (OnServiceReady != null)
			{
				OnServiceReady(this);
			}
		}
		else
		{
			IsServiceReady = false;

			if (OnServiceFailed != null)
			{
				OnServiceFailed(this, ((int)ExceptionError.TRAFFICVEHICLES_DATABASE_ERROR), ((int)SeverityError.FATAL), "TrafficVehicles Database error found. It could not find the necessary vehicles");
			}
		}
	}

    public void OnExerciseEndInScene()
    {
        IsServiceReady = true;
    }

    public void FinalizeInScene()
    {        
		foreach (TrafficVehiclePieceCollection trafficVehicle in _trafficvehicles)
        {
            trafficVehicle.Dispose();
        }

		_trafficvehicles.Clear();
		// The list is null after this, so Create fails until a new list is assigned.
		_trafficvehicles = null;
    }
    #endregion ISceneService

    #region IVehicleTrafficFactory

    public void Create(VehicleFactory.TrafficVehicleInfo.Id vehicleId, System.Action<GameObject> onVehicleCreated)
	{
		// Takes the first collection with a matching id; an unknown id is logged and falls back to
		// entry 0, so the list must not be empty.
		var piece = _trafficvehicles.FirstOrDefault(item => item.Id == vehicleId);

		if (ObjectUtil.IsNull(piece))
		{
			string message = "Vehicle " + vehicleId + " not found in traffic vehicle factory";
			logger.LogError(ServiceName, message + " Loading Default Vehicle!");

			piece = _trafficvehicles[0];
		}

		_trafficVehicleFactory.Create(piece, onVehicleCreated);
	}
	#endregion 

}
