/*
 * Builds traffic vehicles and pedestrians from a piece collection and passes each finished root
 * object to a caller's callback. Create stores the callback and asks the collection to load its
 * pieces. Once they are loaded, OnVehicleLoaded instantiates root, physics and graphics, parents
 * the last two under the root, injects the graphics, and wires the descriptors. Vehicles get
 * lights and wheels linked directly, while pedestrians come back through a callback from their
 * graphics descriptor. Both paths end in OnVehicleCreatedCallback, which attaches a replay
 * recorder and calls the stored callback. Only one callback is held, so a second Create replaces
 * the first.
 */
using System;
using TellaDor.Services;
using UnityEngine;
using Zenject;
using VehicleFactory;

public class TrafficVehicleFactory : BaseTrafficVehicleFactory
{
	readonly IGameObjectCreationService _gameObjectCreationService;
    private Action<GameObject> _onVehicleCreatedAction;

	public TrafficVehicleFactory(IGameObjectCreationService gameObjectCreationService, DiContainer container) : base(container)
	{
		_gameObjectCreationService = gameObjectCreationService;
	}

	#region PUBLIC
	public void Create(TrafficVehiclePieceCollection vehiclePieceCollection, Action<GameObject> onvehiclecreatedAction)
	{
        _onVehicleCreatedAction = onvehiclecreatedAction;
		vehiclePieceCollection.Setup(_gameObjectCreationService, OnVehicleLoaded);
	}

	#endregion PUBLIC

	#region PRIVATE_INSTANCE_FUNCTIONS

	void ResolveDescriptors(GameObject root, GameObject physics, GameObject graphics)
	{
		var carComponent = root.GetComponent<JALTALORTrafficSimpleCar>();
		var aIComponent = root.GetComponent<SMKTrafficAI>();
		var physicsDescriptor = physics.GetComponent<SMKTrafficVehiclePhysicsDescriptor>();
		var graphicsDescriptor = graphics.GetComponent<SMKTrafficVehicleGraphicsDescriptor>();
		var pivotWheelDescriptor = graphics.GetComponent<WheelsPivotDescriptor>();

		carComponent.GraphicsDescriptor = graphicsDescriptor;
		carComponent.PhysicsDescriptor = physicsDescriptor;

		// The light list is cleared first, so it ends up holding only this model's dip light, when
		// the model has one.
		carComponent.DipLights.LightsComponents.Clear();

		if (graphicsDescriptor.DipLightClone != null)
		{
			carComponent.DipLights.LightsComponents.Add(graphicsDescriptor.DipLightClone);
		}


		// Each physics front wheel is copied by index into the car and AI arrays, so those arrays
		// must be at least as long; the visual wheel link is skipped with a warning when there is
		// no pivot descriptor or it has fewer front wheels.
		for (int i = 0; i < physicsDescriptor.FrontWheels.Count; i++)
		{
			carComponent.FrontWheels[i] = physicsDescriptor.FrontWheels[i];
			aIComponent.frontWheels[i] = physicsDescriptor.FrontWheels[i].transform;

			if (ObjectUtil.IsNull(pivotWheelDescriptor))
			{
				Debug.LogWarning(graphicsDescriptor.gameObject.name + " Vehiculo antiguo");
				continue;
			}

			if (i >= pivotWheelDescriptor.FrontWheels.Count)
			{
				Debug.LogWarning(pivotWheelDescriptor.gameObject.name + " La rueda " + i + " front del vehiculo de trafico no estan asignadas, por lo que no se van a mover.");
				continue ;
			}

			if (pivotWheelDescriptor.FrontWheels != null)
			{
				physicsDescriptor.FrontWheels[i].GetComponent<SMKTrafficSimpleCar_Wheel>().VisualWheelTransform = pivotWheelDescriptor.FrontWheels[i];
			}
		}

		// Back wheels follow the same rules as front wheels but are not given to the AI component.
		for (int i = 0; i < physicsDescriptor.BackWheels.Count; i++)
		{
			carComponent.BackWheels[i] = physicsDescriptor.BackWheels[i];

			if (ObjectUtil.IsNull(pivotWheelDescriptor))
			{
				Debug.LogWarning(graphicsDescriptor.gameObject.name + " Vehiculo antiguo");
				continue;
			}

			if (i >= pivotWheelDescriptor.BackWheels.Count)
			{
				Debug.LogWarning(pivotWheelDescriptor.gameObject.name + " La rueda " + i + " back del vehiculo de trafico no estan asignadas, por lo que no se van a mover.");
				continue;
			}

			if (pivotWheelDescriptor.BackWheels != null)
			{
				physicsDescriptor.BackWheels[i].GetComponent<SMKTrafficSimpleCar_Wheel>().VisualWheelTransform = pivotWheelDescriptor.BackWheels[i];
			}
		}

        OnVehicleCreatedCallback(root);
	}

    void ResolvePedestriansDescriptors(GameObject root, GameObject physics, GameObject graphics)
    {
        var graphicsDescriptor = graphics.GetComponent<SMKTrafficPedestrianGraphicsDescriptor>();

        if (graphicsDescriptor != null)
        {
            graphicsDescriptor.CreateRandomPedestrian(OnPedestrianEndSpawn);
        }
    }

    void OnPedestrianEndSpawn(GameObject pedestrian)
    {
        // Reports the root of the pedestrian's hierarchy, not the pedestrian object itself.
        OnVehicleCreatedCallback(pedestrian.transform.root.gameObject);
    }

	#endregion PRIVATE_INSTANCE_FUNCTIONS

	#region PRIVATE_INSTANCE_CALLBACKS

	void OnVehicleLoaded(TrafficVehiclePieceCollection vehicle)
	{
		// Assigned before the three instantiations below.
		this.vehicle = vehicle;
        
		var root = InstantiateRoot();
		var physics = InstantiatePhysics();
		var graphics = InstantiateGraphics();

        TransformUtils.AddChildAndResetItsLocalPositionAndRotation(root.transform, physics.transform);
        TransformUtils.AddChildAndResetItsLocalPositionAndRotation(root.transform, graphics.transform);
        
        //Esta inyección debe ir en el último script porque recibe todas las referencias entre assets, por eso se inyecta
        //primero los físicos y los gráficos, y después se inyecta el que recibe todas las referencias, que es este script
        //Esta inyección debe ser posterior al "TransformUtils.AddChildAndResetItsLocalPositionAndRotation", porque si hay una
        //Inyección de por medio, el filtro de referencias prohibe que entre otro objeto en la jerarquía
        container.InjectGameObject(graphics);

        // Any id other than Pedestrian takes the vehicle path.
        if (vehicle.Id != VehicleFactory.TrafficVehicleInfo.Id.Pedestrian)
        {
            ResolveDescriptors(root, physics, graphics);
        }

        else
        {
            ResolvePedestriansDescriptors(root, physics, graphics);
        }
			 
  }

	void OnVehicleCreatedCallback(GameObject root)
	{
        // The replay recorder is attached before the caller's callback runs.
        TellaDor.Services.Replay.ReplayBaseRecorder.AddRecorder<TellaDor.Services.Replay.ReplayTrafficVehicleRecorder>(root, container);
        if (_onVehicleCreatedAction != null)
        {
            _onVehicleCreatedAction(root);
        }
	}

	#endregion PRIVATE_INSTANCE_CALLBACKS
}
