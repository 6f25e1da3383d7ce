/*
 * Places a supplied list of prebuilt traffic cars onto the lanes of the base spawner's manager.
 * InitializeMe stores the list and runs the base initialization. Awake forces initializeOnStart
 * off, which sends AddCarsStart down the custom path and lets InstantiateVehicle use the
 * dependency-injection container when one is set. For each car, AddCarsStart picks a random lane
 * point and checks it for room and permission. The car is then either placed there with reserved
 * points and fresh navigation state, or parked at unusedCarsPosition as a far car. OnDestroy drops
 * the car arrays and also empties the manager's lanes and presets.
 */
using TellaDor.Services;
using Assets.platform.traffic.Core.iTS.Simple_Car_Physics.Scripts;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

/// <summary>
/// Traffic spawner.
/// This script is in charge of spawn and handle the traffic cars. 
/// </summary> 
public class SMKTrafficSpawner : TSTrafficSpawner
{

	#region class properties
	/// <summary>
	/// Assigned through Container; when it is non-null and initializeOnStart is false,
	/// InstantiateVehicle creates prefabs through it, so they receive injection.
	/// </summary>
	private DiContainer _container;

	[System.Serializable]
	public class AIVehicleProportion
	{
		public VehicleFactory.TrafficVehicleInfo.Id Id;

		[Tooltip("La suma de las proporciones no debe superar 100")]
		[Range(0, 100)] public int Proportion;
	}

	#endregion

	#region inherited UNITY methods
	
	protected override void OnEnable()
	{
		// close is reset before base.OnEnable runs, so the base enable always starts with it
		// false.
		close = false;
		base.OnEnable();
	}

	protected override void OnDestroy()
	{
		//Free memory
		base.OnDestroy();
		trafficCars = null;
		trafficCarsTransform = null;
		trafficCarsFarIndexes = null;
		trafficCarsPositions = null;
		trafficVolumes = null;
		// The manager's presets and lanes are cleared as well, not only this spawner's arrays, so
		// the manager holds no lane data after this runs.
		manager.vehicleTypePresets.Clear();
		manager.vehicleTypePresets = null;
		_crossingEntities.Clear();
		_crossingEntities = null;
		_emergencyCars.Clear();
		_emergencyCars = null;

		// For each lane, every point's connector array is emptied element by element before the
		// point array, middle points and the lane itself are nulled.
		for (int i = 0; i < manager.lanes.Length; i++)
		{
			manager.lanes[i].connectors = null;

			for (int ii = 0; ii < manager.lanes[i].points.Length; ii++)
			{
				for (int iii = 0; iii < manager.lanes[i].points[ii].otherConnectorsPoints.Length; iii++)
				{
					manager.lanes[i].points[ii].otherConnectorsPoints[iii] = null;
				}
				manager.lanes[i].points[ii].otherConnectorsPoints = null;
			}

			manager.lanes[i].points = null;
			manager.lanes[i].middlePoints.Clear();
			manager.lanes[i].middlePoints = null;
			manager.lanes[i] = null;
		}

		manager.lanes = null;
	}
	#endregion

	#region class methods

	/// <summary>
	/// Initialize spawner
	/// </summary>
	public void InitializeMe(List<GameObject> vehiclestospawn)
	{
		// AddCarsStart sizes every per-car array from this list and dereferences it.
		_vehiclestoSpawn = vehiclestospawn;
		base.InitializeMe();

		// DestroyImmediate removes trafficCarsParent within this call rather than at the end of
		// the frame, as Destroy would.
		DestroyImmediate(trafficCarsParent.gameObject);
	}

	/// <summary>
	/// Adds the car at position with rotation.
	/// </summary>
	/// <param name="car">Car.</param>
	/// <param name="position">Position.</param>
	/// <param name="rotation">Rotation.</param>
	public void AddCarAtPositionWithRotation(SMKTrafficAI car, Vector3 position, Quaternion rotation)
	{
		car.transform.position = position;
		car.transform.rotation = rotation;
		GameObject cart = car.gameObject;

		// Only component initialization runs here; the car is not added to trafficCars and is
		// given no lane or waypoint.
		InitializeVehicle(ref cart);
	}


	/// <summary>
	/// Adds the car at position with rotation and desired path
	/// </summary>
	/// <param name="car">SMTrafficAI part</param>
	/// <param name="position">Position</param>
	/// <param name="rotation">Quaternion rotation</param>
	/// <param name="laneindex">Lane that the vehicle start</param>
	/// <param name="pointindex">Waypoint index that the vehicle want to start</param>
	public void AddCarAtPositionWithRotation(SMKTrafficAI car, Vector3 position, Quaternion rotation, int laneindex, int pointindex)
	{
		car.transform.position = position;
		car.transform.rotation = rotation;
		GameObject cart = car.gameObject;
		TSTrafficAI trafficai = car as TSTrafficAI;

		SMKTrafficNavigator navi = cart.GetComponent<SMKTrafficNavigator>();

		// The object is active only while its components initialize and is inactive again while
		// its navigation state is set below.
		cart.SetActive(true);
		InitializeVehicle(ref cart);
		cart.SetActive(false);

		navi.lanes = manager.lanes;

		// Starts the navigator at pointindex on lane laneindex with no connector history, the same
		// starting state AddCarsStart gives a newly placed car.
		navi.currentWaypoint = pointindex;
		navi.currentLane = laneindex;
		navi.currentWaypointOnCar = pointindex;	
		navi.previousWaypointSteer = pointindex;
		navi.waypoints = manager.lanes[laneindex].points;
		navi.wasTravelingOnConnector = false;
		navi.travelingOnConector = false;
		navi.lastLane = navi.currentLane;
		navi.lastWaypoints = navi.waypoints;
		navi.lastLaneIndex = laneindex;
		navi.RelativeWaypointPosition = Vector3.zero;
		navi.RelativeWaypointPositionOnCar = Vector3.zero;
		navi.relativeWPosMagnitude = 0;
		navi.selectedConnector = 0;
		navi.lastSelectedConnector = null;
		navi.starting = true;
		// The speed cap is the lower of the lane's limit and the car's maximum: a lane at 50 with
		// a car at 40 gives 40.
		navi.currentMaxSpeed = Mathf.Min(manager.lanes[laneindex].maxSpeed, trafficai.MaxCarSpeed);
		navi.AddNextTrackToPath();
		// Lane occupancy is the car's occupation length as a rounded percentage of the lane's
		// total distance: 4 on a lane of 200 adds 2.
		navi.lanes[navi.currentLane].totalOcupation += Mathf.Round((float)(navi.CarOcupationLenght / navi.lanes[navi.currentLane].totalDistance) * 100);
		navi.AddOcupiedLane(navi.currentLane);
		navi.GetLaneMaxSpeed();
		trafficai.previousWaypointCurve = pointindex;
		trafficai.nextPathIndex = 0;
		trafficai.segDistance = 0;
		// Must follow the assignment of lastWaypoints above, because it indexes that array with
		// pointindex.
		trafficai.currenPoint = navi.lastWaypoints[trafficai.previousWaypointCurve];
		trafficai.currentConnector = null;
		trafficai.lane = 0;
		trafficai.brakeSpeeds.Clear();

		trafficai.Enable(true);
	}

	/// <summary>
	/// Instantiates the vehicle and assign components to the traffic car.
	/// </summary>
	/// <param name="vehicle">Vehicle.</param>
	///
	public override GameObject InstantiateVehicle(GameObject gameObject)
	{
		var trafficCar = gameObject.GetComponent<SMKTrafficAI>();
		var trafficNavigator = gameObject.GetComponent<SMKTrafficNavigator>();
		var trafficSimpleCar = gameObject.GetComponent<JALTALORTrafficSimpleCar>();

		// With a container on the custom start path, the prefab is instantiated through the
		// container; otherwise the base spawner instantiates it.
		if (_container != null && !initializeOnStart)
		{
			return _container.InstantiatePrefab(gameObject);
		}

		return base.InstantiateVehicle(gameObject);
	}

	protected override void InitializeVehicle(ref GameObject car)
	{
		var trafficAI = car.GetComponent<SMKTrafficAI>();
		var navigator = car.GetComponent<SMKTrafficNavigator>();
		var simpleCar = car.GetComponent<JALTALORTrafficSimpleCar>();
		var wheels = car.GetComponentsInChildren<SMKTrafficSimpleCar_Wheel>();
		var audiomanager = car.GetComponentInChildren<TrafficAudioManager>();


		// Components are initialized in a fixed order: simple car, navigator, AI, then every wheel
		// in the children; each missing component is skipped.
		if (ObjectUtil.IsNotNull(simpleCar))
		{
			simpleCar.Initialize();
		}

		if (ObjectUtil.IsNotNull(navigator))
		{
			navigator.Initialize();
		}

		if (ObjectUtil.IsNotNull(trafficAI))
		{
			trafficAI.Initialize();
		}

		for (int i = 0; i < wheels.Length; i++)
		{
			wheels[i].Initialize();
		}
	}

	/// <summary>
	/// Removes the car.
	/// </summary>
	/// <param name="carIndex">Car index.</param>
	/// 
	protected override void RemoveCar(int carIndex)
	{
		// After the base removal, the car's players and stop flags are reset, it is moved to
		// unusedCarsPosition, and then OnFarRange listeners are notified.
		base.RemoveCar(carIndex);

		trafficCars[carIndex].players.Clear();
		trafficCars[carIndex].fullStop = false;
		trafficCars[carIndex].ForcedRespawn = false;
		trafficCarsTransform[carIndex].position = unusedCarsPosition;

		if (trafficCars[carIndex].OnFarRange != null)
		{
			trafficCars[carIndex].OnFarRange.Invoke();
		}
	}

	/// <summary>
	/// Handle all the traffic cars.
	/// </summary> 
	protected override void Update()
	{
		base.Update();
	}
	#region Added methods

	//Order to remove all the cars at the same time from the scene
	public void RemoveAllCars()
	{
		// Calls RemoveCar for every slot of trafficCars, including cars that are already parked
		// far away.
		for (int i = 0; i < trafficCars.Length; i++)
		{
			RemoveCar(i);
		}
	}
	#endregion

	#endregion

	#region private class methods
	/// <summary>
	/// Adds the cars at the beggining of the script.
	/// </summary>
	protected override void AddCarsStart()
	{
		// Awake sets initializeOnStart to false, so the base start logic runs only if the flag is
		// set true again afterwards.
		if (initializeOnStart)
		{
			base.AddCarsStart();
			return;
		}
		
		if (totalAmountOfCars < amount)
			totalAmountOfCars = amount;

		// Squared bounds of the band maxDistance ± offset; for example 100 and 10 give 12100 and
		// 8100.
		maxDistanceSQRMax = (maxDistance + offset) * (maxDistance + offset);
		maxDistanceSQRMin = (maxDistance - offset) * (maxDistance - offset);
		trafficVolumes = FindObjectsOfType(typeof(TSTrafficVolume)) as TSTrafficVolume[];

		if (weHaveEventTriggers)
		{
			int maxEvents = eventTriggers.Length;
		}

		int n = 0;
		GameObject popupCar = null;
		int ichilada = 0;
		int lane = 0;
		Bounds size = default(Bounds);
		float distanceToChange = 0;

		// All four per-car arrays share the index of the supplied list.
		trafficCars = new TSTrafficAI[_vehiclestoSpawn.Count];
		trafficCarsTransform = new Transform[_vehiclestoSpawn.Count];
		trafficCarsFarIndexes = new bool[_vehiclestoSpawn.Count];
		trafficCarsPositions = new Vector3[_vehiclestoSpawn.Count];

		for (int i = 0; i < _vehiclestoSpawn.Count; i++)
		{
			popupCar = _vehiclestoSpawn[i];

			// Random.Range with ints excludes its upper bound, so the index runs from 0 to
			// points.Length - 2.
			lane = UnityEngine.Random.Range(0, manager.lanes.Length);
			// size still holds the bounds computed for the previous car, or zero for the first
			// car, so the margin is that car's length plus 3.
			distanceToChange = size.size.z + 3;
			ichilada = UnityEngine.Random.Range(0, manager.lanes[lane].points.Length - 1);

			// Redraws lane and index until the index leaves room before the lane end: with 20
			// points and a margin of 7, the index must be below 13.
			while (ichilada >= manager.lanes[lane].points.Length - distanceToChange)
			{
				lane = UnityEngine.Random.Range(0, manager.lanes.Length);
				ichilada = UnityEngine.Random.Range(0, manager.lanes[lane].points.Length - 1);
			}

			SMKTrafficAI carai = popupCar.GetComponent<SMKTrafficAI>();
			SMKTrafficNavigator navi = popupCar.GetComponent<SMKTrafficNavigator>();
			JALTALORTrafficSimpleCar simplecar = popupCar.GetComponent<JALTALORTrafficSimpleCar>();

			// The car is active only while its components initialize and its bounds are measured,
			// and is inactive again before navigation setup.
			popupCar.SetActive(true);
			InitializeVehicle(ref popupCar);
			
			//calcular bounds
			size = CarSize(popupCar);


			popupCar.SetActive(false);

			navi.lanes = manager.lanes;
			// dist starts as the previous point's distanceToNextPoint minus this point's, or 0 at
			// index 0.
			float dist = ichilada > 0 ? manager.lanes[lane].points[ichilada - 1].distanceToNextPoint - manager.lanes[lane].points[ichilada].distanceToNextPoint : 0;
			// No car is placed within initialNotSpawningRadius of myPosition.
			bool freeSpace = (myPosition - manager.lanes[lane].points[ichilada].point + globalPointOffset).magnitude < initialNotSpawningRadius ? false : true;

			// Only the first amount entries of the list can be placed; the rest start as far cars.
			if (i >= amount)
			{
				freeSpace = false;
			}

			// CheckTrafficVolume also sets currentVolume, which is used below when the car is
			// placed.
			if (!CheckTrafficVolume(out currentVolume, manager.lanes[lane].points[ichilada].point + globalPointOffset))
			{
				freeSpace = false;
			}
			// The lane's vehicleType is a bit mask and the car's type t is allowed when bit t is
			// set; for example, type 2 needs the mask to contain 4.
			if (((int)manager.lanes[lane].vehicleType & (1 << (int)carai.myVehicleType)) <=0)
			{
				freeSpace = false;
			}

			int extraPoints = 0;

			// Walks forward, summing distanceToNextPoint and counting points in extraPoints, until
			// the span reaches 1.5 times the margin; running past the lane end or lane occupancy
			// above trafficDensity as a percentage (0.3 gives 30) rejects the spot.
			while (dist < distanceToChange + distanceToChange / 2)
			{
				dist += manager.lanes[lane].points[ichilada + extraPoints].distanceToNextPoint;
				extraPoints += 1;
				if (ichilada + extraPoints > manager.lanes[lane].points.Length - 1 || manager.lanes[lane].totalOcupation > Mathf.Round(manager.lanes[lane].trafficDensity * 100))
				{
					freeSpace = false;
					break;
				}
			}

			// Any point in the span already reserved, meaning a non-zero reservationID, rejects
			// the spot.
			for (int eP = 0; eP < extraPoints; eP++)
			{
				if (freeSpace && manager.lanes[lane].points[ichilada + eP].reservationID != 0)
				{
					freeSpace = false;
				}
			}

			TSTrafficAI thisAI = carai;

			if (freeSpace)
			{
				if (currentVolume != -1)
				{
					trafficVolumes[currentVolume].carsOnThisSection.Add(carai);
				}

				// Every point of the span is reserved for this navigator and queued on it with
				// connector -1.
				for (int eP = 0; eP < extraPoints; eP++)
				{
					manager.lanes[lane].points[ichilada + eP].reservationID = navi.GetInstanceID();
					manager.lanes[lane].points[ichilada + eP].carwhoReserved = carai;
					TSNavigation.TSReservedPoints pointsReserved = new TSNavigation.TSReservedPoints();

					pointsReserved.point = ichilada + eP;
					pointsReserved.lane = lane;
					pointsReserved.connector = -1;
					navi.reservedPoints.Enqueue(pointsReserved);
				}

				// The car sits at the middle point of the span, raised by respawnAltitude and
				// facing the next point: with extraPoints 4 it sits at ichilada + 2 and looks
				// toward ichilada + 3.
				Quaternion lookrotation = Quaternion.LookRotation(manager.lanes[lane].points[ichilada + extraPoints / 2 + 1].point + globalPointOffset -
																	 (manager.lanes[lane].points[ichilada + extraPoints / 2].point + globalPointOffset));
				popupCar.transform.position = manager.lanes[lane].points[ichilada + extraPoints / 2].point + globalPointOffset + Vector3.up * respawnAltitude;
				popupCar.transform.rotation = lookrotation;

				AddTrafficCar(ref thisAI);
				trafficCarsPositions[i] = carai.transform.position;
				navi.lanes = manager.lanes;
				navi.wasTravelingOnConnector = false;
				navi.travelingOnConector = false;
				navi.lastLane = navi.currentLane;
				navi.RelativeWaypointPosition = Vector3.zero;
				navi.RelativeWaypointPositionOnCar = Vector3.zero;
				navi.relativeWPosMagnitude = 0;
				navi.selectedConnector = 0;
				navi.lastSelectedConnector = null;
				navi.starting = true;

				// The navigator aims at the last reserved point, while its on-car and steering
				// waypoints stay at the start of the span.
				navi.currentWaypoint = ichilada + extraPoints - 1;
				navi.currentLane = lane;
				navi.currentWaypointOnCar = ichilada;
				navi.previousWaypointSteer = ichilada;
				navi.waypoints = manager.lanes[lane].points;
				navi.lastWaypoints = navi.waypoints;
				navi.lastLaneIndex = lane;
				navi.lastConnectorIndex = -1;
				navi.currentMaxSpeed = Mathf.Min(manager.lanes[lane].maxSpeed, thisAI.MaxCarSpeed);

				carai.nextPathIndex = 0;
				carai.segDistance = 0;
				carai.currentConnector = null;
				carai.lane = 0;
				carai.brakeSpeeds.Clear();
				carai.carDepth = size.size.z;
				carai.carWidth = size.size.x;
				carai.carHeight = size.size.y;
				// Curve tracking starts one point past the reserved span.
				carai.previousWaypointCurve = ichilada + extraPoints;
				carai.currenPoint = navi.lastWaypoints[carai.previousWaypointCurve];

				navi.AddNextTrackToPath();

				carai.Enable(true);
				carai.fullStop = false;
				navi.GetLaneMaxSpeed();
				// SetCarOccupationLength must run before the occupancy update below, which reads
				// CarOcupationLenght.
				navi.SetCarOccupationLength();
				navi.lanes[navi.currentLane].totalOcupation += Mathf.Round((float)(navi.CarOcupationLenght / navi.lanes[navi.currentLane].totalDistance) * 100);
				navi.AddOcupiedLane(navi.currentLane);
				trafficCarsFarIndexes[i] = false;
				AssignCarToEvenTrigger(carai, n);
			}
			else
			{
				// A rejected car is still registered and sized, then disabled, parked at
				// unusedCarsPosition, marked far and counted in _totalFarCars.
				navi.lanes = manager.lanes;
				AddTrafficCar(ref thisAI);
				trafficCarsPositions[i] = carai.transform.position;
				carai.carDepth = size.size.z;
				carai.carWidth = size.size.x;
				carai.carHeight = size.size.y;
				navi.SetCarOccupationLength();
				carai.Enable(false);
				carai.transform.position = unusedCarsPosition;
				trafficCarsFarIndexes[i] = true;
				_totalFarCars += 1;
			}
			n++;
		}
		// Initialize runs once, after every list entry has been placed or parked.
		Initialize();
	}

	#endregion

	#region PRIVATE_STATIC Func


	protected override void Awake()
	{
		// Set before base.Awake; both InstantiateVehicle and AddCarsStart branch on this flag.
		initializeOnStart = false;
		base.Awake();
	}

	#endregion PRIVATE_STATIC Func

	#region Getters_Setters
	public DiContainer Container
	{
		get { return _container; }
		set { _container = value; }
	}

	/// <summary>
	/// Assigned only by InitializeMe(list), which therefore must run before AddCarsStart.
	/// </summary>
	private List<GameObject> _vehiclestoSpawn;


	[SerializeField] private GameObject _crashPrefab;
	[SerializeField] private GameObject _brokenCarPrefab;
	[SerializeField] private List<GameObject> _crossingEntities;
	[SerializeField] private List<GameObject> _emergencyCars;


	public GameObject CrashPrefab
	{
		get { return _crashPrefab; }
		set { _crashPrefab = value; }
	}

	public GameObject BrokenCarPrefab
	{
		get { return _brokenCarPrefab; }
		set { _brokenCarPrefab = value; }
	}

	public List<GameObject> CrossingEntities
	{
		get { return _crossingEntities; }
		set { _crossingEntities = value; }
	}

	public List<GameObject> EmergencyCars
	{
		get { return _emergencyCars; }
		set { _emergencyCars = value; }
	}
	#endregion
}
