/*
 * Builds plate objects for a vehicle model: the constructor gets a creator from the model, and
 * Create spawns the objects in simulation mode or logs an error when there is no creator.
 */
using Core.Util;
using TellaDor.SimulatorModes;
using UnityEngine;

namespace TellaDor.Vehicles
{
	public class PlateController : IUserVehicleBehaviourDeprecated
	{
		PlateCreator creator;

		public PlateController(GameObject model3D)
		{
			creator = DescriptorCreators<PlateDescriptor, PlateCreator>.Create(model3D);
		}

		public void Create()
		{
			if (!ObjectUtil.IsNull(creator))
				creator.CreateGOs(Mode.Simulation);
			else
				Debug.LogError("PlateController is null");
		}

		public void OnFixedUpdate()
		{
		}

		public void OnUpdate()
		{
		}
	}
}
