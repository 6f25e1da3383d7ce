/*
 * Connects the bus's perception events to a bus-stop passengers manager and decides which bus stop
 * is currently selected. Init runs only when the main vehicle is a bus, and otherwise removes this
 * component. It collects every BusStopPassengersDescriptor in the scene, gives each one a trigger
 * box sized from the vehicle, and hands the stops to the passengers manager. Perception callbacks
 * keep _busStopsAvailable and the detected-stop list current. OnUpdate selects the perception's
 * next stop whenever a boarding or unboarding request is pending. Finish removes the subscriptions
 * and the references that Init created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace TellaDor.Services.Passengers.Managers
{
	public class BusStopManager : MonoBehaviour, IBusStopManager, IPassengersServiceManager, IPassengersServiceUpdateManager
	{
		public event Action<BusStopPassengersDescriptor> OnBusStopSelected;
		public event Action<BusStopPassengersDescriptor> OnBusStopNearby;

		[Inject]
		private VehicleDynamics.IVehicleService _vehicleService;
		
		[Inject]
		private IPassengerFactoryService _passengerFactoryService;
		
		[Inject]
		private IBusStopPassengersManager passengersManager;
		
		[Inject]
		private IBusPassengers busPassengers;
		
		/// <summary>
		/// Stored so that UnsubscribeToPerception detaches from the same controller that
		/// SubscribeToPerception attached to.
		/// </summary>
		private Perception.IVehiclePerceptionController _vehiclePerception;
		private BusStopPassengersDescriptor[] _busStops;
		
		/// <summary>
		/// Set true by any detection and set false only when a missing stop leaves perception with
		/// no bus stop entities; both request checks return early while it is false.
		/// </summary>
		private bool _busStopsAvailable;

		/// <summary>
		/// The stop handed to passengersManager.SelectBusStop; it is null until the first selection
		/// and after the selected stop goes missing.
		/// </summary>
		private BusStopPassengersDescriptor busStopSelected;

		/// <summary>
		/// Stops perception has detected and not yet reported missing, with no duplicates;
		/// ReleaseAllRequests also removes the selected stop from it.
		/// </summary>
		private List<BusStopPassengersDescriptor> _busStopsInitialized;

		public void Init()
		{
			if (!_vehicleService.StaticInfo.IsBus())
			{
				// Destroy(this) removes only this component, and the return skips every
				// subscription and setup below.
				Destroy(this);
				return;
			}

			SubscribeToPerception();
			// The list is created before any stop is found so that OnBusStopDetected and Finish
			// have a list to use.
			_busStopsInitialized = new List<BusStopPassengersDescriptor>();
			FindAllBusStops();
			CreateBusStopBounds();
			CheckBusStopPassengers();
			
			// Runs last, after every stop has its collider and bounds from CreateBusStopBounds.
			passengersManager.Init(_busStops);
		}

		private void CheckBusStopPassengers()
		{
			// Only logs errors; stops with empty position lists are still passed to the passengers
			// manager.
			foreach (var item in _busStops)
			{
				if (item.boardPassengers.Count < 1)
					Debug.LogError("Bus stop with undefined positions for board passengers");
				if (item.unboardPassengers.Count < 1)
					Debug.LogError("Bus stop with undefined positions for unboard passengers");
			}
		}

		private void DestroyPassengers()
		{
			foreach (var item in _busStops)
			{
				foreach (var place in item.boardPassengers)
				{
					if (place.transform.childCount > 0)
					{
						// Takes the first child of each occupied board place and destroys the
						// PassengerDescriptor found under it through the factory service.
						_passengerFactoryService.DestroyPassenger(place.transform.GetChild(0).GetComponentInChildren<PassengerDescriptor>());
					}
				}
			}
		}
		
		private void SubscribeToPerception()
		{
			_vehiclePerception = _vehicleService.MainVehicle.PerceptionController;
			
			_vehiclePerception.OnBusStopDetected += OnBusStopDetected;
			_vehiclePerception.OnBusStopMissing += OnBusStopMissing;
			_vehiclePerception.OnBusStopNearby += HandleBusStopNearby;
		}
		
		private void UnsubscribeToPerception()
		{
			_vehiclePerception.OnBusStopDetected -= OnBusStopDetected;
			_vehiclePerception.OnBusStopMissing -= OnBusStopMissing;
			_vehiclePerception.OnBusStopNearby -= HandleBusStopNearby;
		}
		
		private void FindAllBusStops()
		{
			_busStops = FindObjectsOfType<BusStopPassengersDescriptor>();
		}
		
		private void CreateBusStopBounds()
		{
			Vector3 vehicleSize = _vehicleService.MainVehicle.Dynamics.VehicleSizeQuery.Size;

			foreach (BusStopPassengersDescriptor item in _busStops)
			{
				BoxCollider boxCollider = item.busStopCollider.gameObject.AddComponent<BoxCollider>();
				boxCollider.size = vehicleSize + item.marginBusStopArea;
				// Shifts the box so that it spans negative x, positive y and negative z from the
				// collider object's origin. For example, size (3, 4, 12) gives center (-1.5, 2,
				// -6).
				boxCollider.center = new Vector3((boxCollider.size.x * -1) / 2, boxCollider.size.y / 2, (boxCollider.size.z * -1) / 2);
				boxCollider.isTrigger = true;
				// The BusStop tag, the P_Obstacle layer and the RigidBodyObservable are added to
				// the same object as the trigger box.
				item.busStopCollider.gameObject.AddComponent<MultiTag>().AddTag(Tags.BusStop);
				item.busStopCollider.gameObject.layer = LayerMask.NameToLayer("P_Obstacle");
				item.busStopCollider.gameObject.AddComponent<RigidBodyObservable>();
				// Built from the local center and size, so the bounds are relative to the collider
				// object and not placed in world space.
				item.busStopBounds = new Bounds(boxCollider.center, boxCollider.size);
				if (item.busStopCollider.childCount > 0)
				{
					// The first child, if there is one, is scaled to match the box size.
					item.busStopCollider.GetChild(0).transform.localScale = boxCollider.size;
				}
			}

		}
		
		public void OnUpdate()
		{
			// Both checks end in CheckNextStop, so a frame with any request re-reads the
			// perception's next stop at most twice.
			CheckUnboarRequested();
			CheckBoardRequested();
		}
		
		private void CheckBoardRequested()
		{
			if (!_busStopsAvailable || !passengersManager.AnyRequest())
			{
				return;
			}

			CheckNextStop();
		}
		
		private void CheckNextStop()
		{
			BusStopPassengersDescriptor busStopToCheck = _vehiclePerception.GetNextBusStopEntity;
			
			// Reselects only when perception reports a different non-null stop, so the event and
			// SelectBusStop are not repeated for the same stop.
			if (busStopSelected != busStopToCheck && busStopToCheck != null)
			{
				SelectNextBusStop();
			}
		}

		private void UpdatePassengerStatusBusStopMissing(BusStopPassengersDescriptor busStopMissing)
		{
			if (_busStopsInitialized.Contains(busStopMissing))
			{
				_busStopsInitialized.Remove(busStopMissing);
			}
		}
		
		private void CheckUnboarRequested()
		{
			if (!BusRequest || !_busStopsAvailable)
			{
				return;
			}

			CheckNextStop();
		}
		
		private void SelectNextBusStop()
		{
			// Reads the property again instead of taking the value checked in CheckNextStop, so
			// both reads must agree within one frame.
			busStopSelected = _vehiclePerception.GetNextBusStopEntity;
			passengersManager.SelectBusStop(busStopSelected);
			
			if (OnBusStopSelected != null)
				OnBusStopSelected(busStopSelected);
		}
		
		private void OnBusStopMissing(PassengersDescriptor busStop)
		{
			// Only the selected stop going missing clears the selection and tells the manager to
			// forget it. Other stops only leave the detected list.
			if (busStop == busStopSelected && busStopSelected != null)
			{
				busStopSelected = null;
				passengersManager.ForgetBusStop();
			}

			if (!_vehiclePerception.HasBusStopEntities)
			{
				_busStopsAvailable = false;
			}

			// The incoming PassengersDescriptor is cast; if it is not a
			// BusStopPassengersDescriptor, null is looked up, and the list never holds null.
			UpdatePassengerStatusBusStopMissing(busStop as BusStopPassengersDescriptor);
		}
		
		private void OnBusStopDetected(BusStopPassengersDescriptor busStop)
		{
			_busStopsAvailable = true;
			if (!_busStopsInitialized.Contains(busStop))
			{
				_busStopsInitialized.Add(busStop);
			}
		}

		private void HandleBusStopNearby(BusStopPassengersDescriptor busStop)
		{
			// Every nearby stop reaches the passengers manager, but the public OnBusStopNearby
			// event fires only for the selected stop.
			passengersManager.Near(busStop);
			
			if (busStop != busStopSelected)
			{
				return;
			}
			
			if (ObjectUtil.IsNotNull(OnBusStopNearby))
			{
				OnBusStopNearby(busStop);
			}
		}

		public BusStopPassengersDescriptor GetNextBusStop()
		{
			return busStopSelected;
		}

		private bool BusRequest
		{
			// Requests from passengers already on the bus; boarding requests come from
			// passengersManager.AnyRequest instead.
			get { return busPassengers.AnyStopRequest(); }
		}

		public void BoardPassengersRequest(PassengerType passengerType)
		{
			passengersManager.RequestStop(passengerType);
		}
		public bool IsUploadRequested(PassengerType type)
		{
			return passengersManager.IsStopRequested(type);
		}
		/// <summary>
		/// Clears both request types. The selected stop stays selected but leaves the detected
		/// list.
		/// </summary>
		public void ReleaseAllRequests()
		{
			passengersManager.ClearRequest(PassengerType.Common);
			passengersManager.ClearRequest(PassengerType.Handicapped);
			if (ObjectUtil.IsNotNull(busStopSelected))
			{
				UpdatePassengerStatusBusStopMissing(busStopSelected);
			}
		}

		public void Finish()
		{
			// Must run before _busStops is nulled, because DestroyPassengers walks that array.
			DestroyPassengers();
			UnsubscribeToPerception();
			_busStopsInitialized.Clear();
			_busStopsInitialized = null;
			_busStops = null;
		}
	}
}
