/*
 * Pools passenger bodies, clothing pieces and wheelchairs, then hands them out as passengers.
 * Setup creates three containers and requests 3 wheelchairs and 50 random passenger bodies through
 * asynchronous NetCreate callbacks. Each body spawn requests one random hair and one random shirt
 * of its own and counts either the spawned piece or, for an empty list, a skipped piece. When 100
 * counts are reached, OnPoolCreated fires. Create takes pooled bodies out, CreateDynamicPassenger
 * puts a logic prefab above them, and ReleasePassenger returns them to the containers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.Passengers
{
	public partial class PassengerFactory
	{
		public event Action OnPoolCreated;
		
		private IGameObjectCreationService _gameObjectCreationService;
		private IBundleService _bundleService;
		private IPassengerFactoryService _passengerFactoryService;

		/// <summary>
		/// Chosen by CreateDynamicPassenger by type: Common uses commonLogicPrefab and every other
		/// type uses the handicapped one.
		/// </summary>
		private GameObject commonLogicPrefab;
		private GameObject handicappedLogicPrefab;

		/// <summary>
		/// Spawned pieces that are not yet attached to a body; CreateComposition removes each piece
		/// it attaches.
		/// </summary>
		private List<PieceDescriptor>	 _hairs;
		private List<PieceDescriptor>    _clothes;
		private List<PassengerDescriptor>   _passengers;

		private GameObject _passengersContainer;
		private GameObject _piecesContainer;
		private GameObject _wheelchairContainer;

		private List<GameObject>	_bodies;
		
		/// <summary>
		/// Counts finished hair and shirt slots; two slots per pooled body make poolSize * 2.
		/// </summary>
		private int index;

		private int poolSize;
		private int wheelchairPoolSize;

		public PassengerFactory(IGameObjectCreationService gameObjectCreationService, IBundleService bundleService, 
								IPassengerFactoryService passengerFactoryService, GameObject common, GameObject handicapped)
		{
			poolSize = 50;
			wheelchairPoolSize = 3;
			
			_gameObjectCreationService = gameObjectCreationService;
			_bundleService = bundleService;
			_passengerFactoryService = passengerFactoryService;
			
			commonLogicPrefab = common;
			handicappedLogicPrefab = handicapped;
			
			_hairs = new List<PieceDescriptor>();
			_clothes = new List<PieceDescriptor>();
			_bodies = new List<GameObject>();
			_passengers = new List<PassengerDescriptor>();

			// Released bodies and wheelchairs are moved to this far-off position when they are put
			// back in their containers.
			unusedPosition = new Vector3(50000f, 50000f, 50000f);
		}

		public void Setup()
		{
			_passengersContainer = new GameObject("PassengersContainer");
			
			_piecesContainer = new GameObject("PiecesContainer");
			
			_wheelchairContainer = new GameObject("WheelchairContainer");

			// The wheelchair container must exist first, because each spawn callback parents into
			// it.
			CreateWheelchairPool();
			
			CreatePassengersPool();

		}

		public void CreateCompositions()
		{
			// Gives every pooled body one matching hair and one matching clothing piece, but only
			// from pieces already spawned, so it depends on the piece callbacks that lead to
			// OnPoolCreated.
			for (int i = 0; i < _passengersContainer.transform.childCount; i++)
			{
				CreateComposition(_passengersContainer.transform.GetChild(i).GetComponent<PassengerDescriptor>());
			}
		}
		
		public void CreatePassengersPool()
		{
			// The container is inactive, so every pooled body parented under it stays hidden until
			// taken out.
			_passengersContainer.SetActive(false);
			
			List<PassengerDescriptor> passengersPool = _passengerFactoryService.GetPassengers();

			for (int i = 0; i < poolSize; i++)
			{
				// Prefabs are drawn with repetition, so one prefab can fill several pool entries.
				int randomPos = UnityEngine.Random.Range(0, passengersPool.Count);
				GameObject randomPassenger = passengersPool[randomPos].gameObject;
				_gameObjectCreationService.NetCreate(randomPassenger, onPassengerSpawn);
			}
		}

		public void CreateWheelchairPool()
		{
			_wheelchairContainer.SetActive(false);

			for (int i = 0; i < wheelchairPoolSize; i++)
			{
				_gameObjectCreationService.NetCreate(_passengerFactoryService.GetWheelchair(), onWheelchairSpawn);
			}
		}
		
		private void onPassengerSpawn(GameObject passenger)
		{
			passenger.transform.SetParent(_passengersContainer.transform);
			var descriptor = passenger.GetComponent<PassengerDescriptor>();
			_passengers.Add(descriptor);
			_bodies.Add(passenger);
			
			// A body with no hairs or no shirts still calls CountPiece, so the total can reach
			// poolSize * 2.
			if (descriptor._hairs.Length > 0)
				_gameObjectCreationService.NetCreate(descriptor._hairs[UnityEngine.Random.Range(0, descriptor._hairs.Length)].gameObject, onPieceSpawn);
			else
				CountPiece();
			if (descriptor._shirts.Length > 0)
				_gameObjectCreationService.NetCreate(descriptor._shirts[UnityEngine.Random.Range(0, descriptor._shirts.Length)].gameObject, onPieceSpawn);
			else
				CountPiece();

			CreatorTemplates.Instantiate(passenger, TellaDor.SimulatorModes.Mode.Simulation);
		}
		
		public IPassenger CreateDynamicPassenger(PassengerType type)
		{
			PassengerDescriptor passenger = Create(type);
			GameObject descriptor = type == PassengerType.Common ? commonLogicPrefab :
				handicappedLogicPrefab;
			Passenger passengerLogic = _gameObjectCreationService.Create(descriptor).GetComponent<Passenger>();
			// Passes the body's Animation, so Create must have called Setup on the animation
			// controller first.
			passengerLogic.Setup(passenger.Animation, passenger._passengerType);
			
			// The body becomes a child of the logic object, and ReleasePassenger later finds it
			// again with GetComponentInChildren.
			TransformUtils.AddChildAndResetItsLocalPositionAndRotation(passengerLogic.transform, passenger.transform);
			
			return passengerLogic;
		}
		
		public void ReleasePassenger(IPassenger p)
		{
			Passenger passengerDescriptor = p as Passenger;
			
			PassengerDescriptor pass = passengerDescriptor.GetComponentInChildren<PassengerDescriptor>();
			
			if (pass.WheelChair != null)
			{
				var wheelchair = pass.WheelChair.transform;
				// The wheelchair goes back to the pool, and clearing WheelChair lets Create attach
				// a wheelchair again the next time this body is reused.
				wheelchair.position = unusedPosition;
				TransformUtils.AddChild(_wheelchairContainer.transform, wheelchair);
				pass.WheelChair = null;
			}

			pass.transform.position = unusedPosition;
			TransformUtils.AddChild(_passengersContainer.transform, pass.transform);
			// Only the logic object is destroyed; the body has already been moved out from under
			// it and back into the pool.
			UnityEngine.Object.Destroy(passengerDescriptor.gameObject);
		}
		
		private void CreateComposition(PassengerDescriptor passengerDescriptor)
		{
			// Takes the first unattached piece whose gender matches; the break right after Remove
			// ends the loop before the changed list is read again.
			foreach (PieceDescriptor hair in _hairs)
			{
				if (hair._genderType == passengerDescriptor._genderType)
				{
					hair.transform.SetParent(passengerDescriptor.gameObject.transform);
					_hairs.Remove(hair);
					break;
				}
			}
			foreach (var clothe in _clothes)
			{
				if (clothe._genderType == passengerDescriptor._genderType)
				{
					clothe.transform.SetParent(passengerDescriptor.gameObject.transform);
					_clothes.Remove(clothe);
					break;
				}
			}
		}

		public PassengerDescriptor Create(PassengerType type)
		{
			// Always takes the first pooled body, so at least one must remain in the container.
			PassengerDescriptor newPassenger = _passengersContainer.transform.GetChild(0).GetComponent<PassengerDescriptor>();
			
			// Detaching from the inactive container makes the body active again.
			newPassenger.transform.SetParent(null);
			
			newPassenger.Init(type);

			newPassenger.gameObject.GetComponent<PassengerAnimationController>().Setup(newPassenger, newPassenger._passengerType);

			// Bodies that already have a wheelchair keep it; others take the first one in the
			// wheelchair pool.
			if (type == PassengerType.Handicapped && newPassenger.WheelChair == null)
			{
				var wheelchair = _wheelchairContainer.transform.GetChild(0);
				TransformUtils.AddChildAndResetItsLocalPositionAndRotation(newPassenger.transform, wheelchair);
				newPassenger.WheelChair = wheelchair.gameObject;
			}

			return newPassenger;
		}

		private void onPieceSpawn(GameObject piece)
		{
			PieceDescriptor descriptor = piece.GetComponent<PieceDescriptor>();
			
			piece.transform.SetParent(_piecesContainer.transform);
			if (descriptor._pieceType == PieceType.Hair)
			{
				_hairs.Add(descriptor);
			}
			else
			{
				_clothes.Add(descriptor);
			}
			
			CreatorTemplates.Instantiate(piece, TellaDor.SimulatorModes.Mode.Simulation);

			CountPiece();
		}

		private void CountPiece()
		{
			index++;

			// Fires only when the count equals exactly 100 with the default pool size.
			if (index == poolSize * 2)
			{
				if (ObjectUtil.IsNotNull(OnPoolCreated)) OnPoolCreated();
			}
		}
		
		private void onWheelchairSpawn(GameObject wheelchairSpawned)
		{
			wheelchairSpawned.transform.SetParent(_wheelchairContainer.transform);
		}
		
		public void Destroy(IPassenger passenger)
		{
			Passenger passengerLogic = passenger as Passenger;

			if (passengerLogic != null)
			{
				PassengerDescriptor passengerDescriptor = passengerLogic.GetComponentInChildren<PassengerDescriptor>();
				if (passengerDescriptor != null)
				{
					// Calls the descriptor overload, which destroys the body and its pieces but
					// not the logic object.
					Destroy(passengerDescriptor);
				}

			}
			
		}
		
		public void Destroy(PassengerDescriptor passenger)
		{
			// Pieces are destroyed one by one through the creation service before the body that
			// holds them.
			foreach (PieceDescriptor piece in passenger.GetComponentsInChildren<PieceDescriptor>())
			{
				_gameObjectCreationService.Destroy(piece.gameObject);
			}
			_gameObjectCreationService.Destroy(passenger.gameObject);

			passenger = null;
		}

		public List<PassengerDescriptor> GetAllPassengers()
		{
			return _passengers;
		}

	}
}
