// Stand-in for iTS (Intelligent Traffic System)'s TSTrafficSpawner: keeps a pool of traffic cars around the player, placing them on free lane points and parking the ones that get too far.
using System.Collections.Generic;
using UnityEngine;

public class TSTrafficSpawner : MonoBehaviour
{
    public TSMainManager manager;

    /// <summary>Car prefabs the base spawner instantiates (the SMK spawner gets ready-made cars instead).</summary>
    public TSTrafficAI[] cars = new TSTrafficAI[0];

    /// <summary>When true the spawner fills itself on Start; otherwise the owner calls InitializeMe.</summary>
    public bool initializeOnStart = true;

    /// <summary>Cars driving around the player now.</summary>
    public int amount = 20;

    /// <summary>Cars in the pool (driving and parked).</summary>
    public int totalAmountOfCars = 20;

    /// <summary>Radius, metres, around the player inside which cars drive.</summary>
    public float maxDistance = 200f;
    public float offset = 20f;

    /// <summary>Cars are not placed closer than this to the player.</summary>
    public float initialNotSpawningRadius = 30f;

    public float respawnAltitude = 0.5f;
    public Vector3 globalPointOffset = Vector3.zero;

    /// <summary>Where parked cars wait.</summary>
    public Vector3 unusedCarsPosition = new Vector3(5000, 5000, 5000);

    public bool weHaveEventTriggers;
    public TSEventTrigger[] eventTriggers = new TSEventTrigger[0];

    protected TSTrafficAI[] trafficCars = new TSTrafficAI[0];
    protected Transform[] trafficCarsTransform = new Transform[0];
    protected bool[] trafficCarsFarIndexes = new bool[0];
    protected Vector3[] trafficCarsPositions = new Vector3[0];
    protected TSTrafficVolume[] trafficVolumes = new TSTrafficVolume[0];
    protected Transform trafficCarsParent;
    protected float maxDistanceSQRMax;
    protected float maxDistanceSQRMin;
    protected Vector3 myPosition;
    protected int currentVolume = -1;
    protected int _totalFarCars;
    protected bool close;

    private int _carsAdded;
    private bool _initialized;

    public int Amount
    {
        get { return amount; }
        set { amount = Mathf.Max(0, value); }
    }

    public TSTrafficAI[] TrafficCars
    {
        get { return trafficCars; }
    }

    protected virtual void Awake()
    {
        if (manager == null)
        {
            manager = GetComponent<TSMainManager>();
        }
        if (manager == null)
        {
            manager = FindObjectOfType<TSMainManager>();
        }
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void Start()
    {
        if (initializeOnStart)
        {
            InitializeMe();
        }
    }

    protected virtual void OnDisable()
    {
    }

    protected virtual void OnDestroy()
    {
        close = true;
    }

    /// <summary>Makes the pool parent and fills the pool.</summary>
    public virtual void InitializeMe()
    {
        if (trafficCarsParent == null)
        {
            trafficCarsParent = new GameObject("TrafficCars").transform;
        }
        AddCarsStart();
    }

    /// <summary>Starts handling the pool (Update parks far cars and brings parked ones back).</summary>
    protected void Initialize()
    {
        _initialized = true;
    }

    public virtual GameObject InstantiateVehicle(GameObject gameObject)
    {
        return (GameObject)Instantiate(gameObject, trafficCarsParent);
    }

    protected virtual void InitializeVehicle(ref GameObject car)
    {
    }

    /// <summary>Instantiates totalAmountOfCars cars from the prefabs, all parked, and lets Update place them.</summary>
    protected virtual void AddCarsStart()
    {
        if (totalAmountOfCars < amount)
        {
            totalAmountOfCars = amount;
        }
        maxDistanceSQRMax = (maxDistance + offset) * (maxDistance + offset);
        maxDistanceSQRMin = (maxDistance - offset) * (maxDistance - offset);
        trafficVolumes = FindObjectsOfType<TSTrafficVolume>();

        int count = cars.Length == 0 ? 0 : totalAmountOfCars;
        trafficCars = new TSTrafficAI[count];
        trafficCarsTransform = new Transform[count];
        trafficCarsFarIndexes = new bool[count];
        trafficCarsPositions = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            GameObject car = InstantiateVehicle(cars[i % cars.Length].gameObject);
            InitializeVehicle(ref car);
            TSTrafficAI ai = car.GetComponent<TSTrafficAI>();
            Bounds size = CarSize(car);
            ai.carDepth = size.size.z;
            ai.carWidth = size.size.x;
            ai.carHeight = size.size.y;
            var navigation = car.GetComponent<TSNavigation>();
            if (navigation != null)
            {
                navigation.lanes = manager.lanes;
                navigation.SetCarOccupationLength();
            }
            AddTrafficCar(ref ai);
            ai.Enable(false);
            ai.transform.position = unusedCarsPosition;
            trafficCarsFarIndexes[i] = true;
            _totalFarCars++;
        }
        Initialize();
    }

    /// <summary>Puts the car in the next pool slot.</summary>
    protected void AddTrafficCar(ref TSTrafficAI car)
    {
        if (_carsAdded >= trafficCars.Length)
        {
            int size = _carsAdded + 1;
            System.Array.Resize(ref trafficCars, size);
            System.Array.Resize(ref trafficCarsTransform, size);
            System.Array.Resize(ref trafficCarsFarIndexes, size);
            System.Array.Resize(ref trafficCarsPositions, size);
        }
        trafficCars[_carsAdded] = car;
        trafficCarsTransform[_carsAdded] = car.transform;
        _carsAdded++;
    }

    /// <summary>Parks the car: frees its points and lanes and switches it off.</summary>
    protected virtual void RemoveCar(int carIndex)
    {
        var car = trafficCars[carIndex];
        if (car == null)
        {
            return;
        }
        if (car.NavigateToWaypoints != null)
        {
            car.NavigateToWaypoints.UnreserveAll(true, false);
        }
        if (trafficVolumes != null)
        {
            foreach (var volume in trafficVolumes)
            {
                volume.carsOnThisSection.Remove(car);
            }
        }
        car.Enable(false);
        if (!trafficCarsFarIndexes[carIndex])
        {
            trafficCarsFarIndexes[carIndex] = true;
            _totalFarCars++;
        }
    }

    /// <summary>
    /// Tells whether a car may be placed at the position: -1 and true when it is in no traffic volume, else the
    /// volume index and whether the volume has room.
    /// </summary>
    protected bool CheckTrafficVolume(out int volume, Vector3 position)
    {
        volume = -1;
        if (trafficVolumes == null)
        {
            return true;
        }
        for (int i = 0; i < trafficVolumes.Length; i++)
        {
            if (trafficVolumes[i] != null && trafficVolumes[i].Contains(position))
            {
                volume = i;
                return trafficVolumes[i].HasRoom();
            }
        }
        return true;
    }

    /// <summary>Size of the car, from its TSTrafficAI dimensions scaled by its transform.</summary>
    protected Bounds CarSize(GameObject car)
    {
        var ai = car.GetComponent<TSTrafficAI>();
        Vector3 size = ai != null ? new Vector3(ai.carWidth, ai.carHeight, ai.carDepth) : new Vector3(2f, 1.5f, 4.5f);
        return new Bounds(car.transform.position, Vector3.Scale(size, car.transform.lossyScale));
    }

    /// <summary>Hands the car to the event triggers in turn (car n goes to trigger n modulo their count).</summary>
    protected void AssignCarToEvenTrigger(TSTrafficAI car, int n)
    {
        if (!weHaveEventTriggers || eventTriggers == null || eventTriggers.Length == 0)
        {
            return;
        }
        var trigger = eventTriggers[n % eventTriggers.Length];
        if (trigger != null && trigger.cars.Count < trigger.carsNeeded)
        {
            trigger.cars.Add(car);
        }
    }

    /// <summary>Parks cars that went too far from the player and brings parked cars back while fewer than amount drive.</summary>
    protected virtual void Update()
    {
        if (!_initialized || close || manager == null || manager.lanes == null)
        {
            return;
        }
        myPosition = transform.position;
        int driving = 0;
        for (int i = 0; i < trafficCars.Length; i++)
        {
            if (trafficCars[i] == null || trafficCarsFarIndexes[i])
            {
                continue;
            }
            trafficCarsPositions[i] = trafficCarsTransform[i].position;
            if (trafficCars[i].ForcedRespawn || (trafficCarsPositions[i] - myPosition).sqrMagnitude > maxDistanceSQRMax)
            {
                RemoveCar(i);
                trafficCarsTransform[i].position = unusedCarsPosition;
                continue;
            }
            driving++;
        }
        for (int i = 0; i < trafficCars.Length && driving < amount; i++)
        {
            if (trafficCars[i] != null && trafficCarsFarIndexes[i] && Respawn(i))
            {
                driving++;
            }
        }
    }

    /// <summary>Places the parked car i on a free point of an allowed lane between initialNotSpawningRadius and maxDistance from the player.</summary>
    private bool Respawn(int i)
    {
        var car = trafficCars[i];
        var navigation = car.NavigateToWaypoints;
        if (navigation == null || manager.lanes.Length == 0)
        {
            return false;
        }
        for (int attempt = 0; attempt < 10; attempt++)
        {
            int laneIndex = Random.Range(0, manager.lanes.Length);
            var laneInfo = manager.lanes[laneIndex];
            if (laneInfo == null || laneInfo.points.Length < 2 || !laneInfo.Allows(car.myVehicleType)
                || laneInfo.totalOcupation > Mathf.Round(laneInfo.trafficDensity * 100))
            {
                continue;
            }
            int pointIndex = Random.Range(0, laneInfo.points.Length - 1);
            TSPoints point = laneInfo.points[pointIndex];
            Vector3 position = point.point + globalPointOffset;
            float sqr = (position - myPosition).sqrMagnitude;
            if (sqr < initialNotSpawningRadius * initialNotSpawningRadius || sqr > maxDistance * maxDistance || point.reservationID != 0)
            {
                continue;
            }
            int volume;
            if (!CheckTrafficVolume(out volume, position))
            {
                continue;
            }
            if (volume != -1)
            {
                trafficVolumes[volume].carsOnThisSection.Add(car);
            }
            car.transform.position = position + Vector3.up * respawnAltitude;
            car.transform.rotation = Quaternion.LookRotation(laneInfo.points[pointIndex + 1].point - point.point);
            navigation.lanes = manager.lanes;
            navigation.currentLane = laneIndex;
            navigation.waypoints = laneInfo.points;
            navigation.currentWaypoint = pointIndex + 1;
            navigation.travelingOnConector = false;
            navigation.starting = true;
            navigation.GetLaneMaxSpeed();
            navigation.AddNextTrackToPath();
            navigation.Reserve(pointIndex);
            if (laneInfo.totalDistance > 0f)
            {
                laneInfo.totalOcupation += Mathf.Round(navigation.CarOcupationLenght / laneInfo.totalDistance * 100f);
            }
            navigation.AddOcupiedLane(laneIndex);
            car.fullStop = false;
            car.currenPoint = point;
            car.Enable(true);
            trafficCarsFarIndexes[i] = false;
            _totalFarCars--;
            return true;
        }
        return false;
    }
}
