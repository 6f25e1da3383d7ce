using System;
using TellaDor.Services;
using UnityEngine;
using Zenject;

namespace VehicleFactory
{
	/// <summary>
	/// Puts a traffic vehicle together from the three pieces of its TrafficVehiclePieceCollection: root (AI and
	/// car logic), physics (colliders, wheels) and 3D model. Subclasses call the Instantiate methods once the
	/// collection's pieces are loaded.
	/// </summary>
	public abstract class BaseTrafficVehicleFactory
	{
		#region PROPERTIES

		protected readonly DiContainer container;

		/// <summary>Collection of the vehicle being built.</summary>
		protected TrafficVehiclePieceCollection vehicle;

		private IGameObjectCreationService _gameObjectCreationService;
		private bool _ready;

		#endregion PROPERTIES

		protected BaseTrafficVehicleFactory(DiContainer container)
		{
			this.container = container;
		}

		#region PUBLIC

		/// <summary>
		/// Gets the factory ready to build (it needs the game object creation service and the container), then
		/// calls onFactoryLoaded with itself.
		/// </summary>
		public void Setup(IGameObjectCreationService gameObjectCreationService, Action<BaseTrafficVehicleFactory> onFactoryLoaded)
		{
			_gameObjectCreationService = gameObjectCreationService;
			_ready = ObjectUtil.IsNotNull(_gameObjectCreationService) && ObjectUtil.IsNotNull(container);

			if (onFactoryLoaded != null)
			{
				onFactoryLoaded(this);
			}
		}

		public bool IsReady()
		{
			return _ready;
		}

		#endregion PUBLIC

		#region PROTECTED

		/// <summary>Root piece (the creation service has injected it before anything is put under it).</summary>
		protected GameObject InstantiateRoot()
		{
			GameObject root = vehicle.RootPrefab.Get<GameObject>();
			root.name = vehicle.Id.ToString();
			return root;
		}

		/// <summary>Physics piece (the creation service has injected it before it is put under the root).</summary>
		protected GameObject InstantiatePhysics()
		{
			return vehicle.PhysicsPrefab.Get<GameObject>();
		}

		/// <summary>3D model piece, dressed up by its descriptors' creators (its lights, dust and minimap icon); the caller
		/// injects it once it is under the root.</summary>
		protected GameObject InstantiateGraphics()
		{
			GameObject graphics = vehicle.Model3DPrefab.Get<GameObject>();
			CreatorTemplates.Instantiate(graphics, TellaDor.SimulatorModes.Mode.Simulation);
			return graphics;
		}

		#endregion PROTECTED
	}
}
