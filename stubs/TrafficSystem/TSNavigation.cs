// Stand-in for iTS (Intelligent Traffic System)'s TSNavigation: a traffic car's route state on the lane network (current lane or connector, waypoint, next connector, reserved points, lane occupation).
using System.Collections.Generic;
using UnityEngine;

public class TSNavigation : MonoBehaviour
{
    /// <summary>A waypoint a car holds: lane index, connector index (-1 on the lane itself) and point index.</summary>
    public class TSReservedPoints
    {
        public int lane;
        public int connector;
        public int point;
    }

    public TSLaneInfo[] lanes;

    /// <summary>Waypoints being followed: the current lane's or the current connector's points.</summary>
    public TSPoints[] waypoints;
    public int currentWaypoint;
    public int currentLane;
    public int currentWaypointOnCar;
    public int previousWaypointSteer;

    public bool travelingOnConector;
    public bool wasTravelingOnConnector;
    public int lastLane;
    public TSPoints[] lastWaypoints;
    public int lastLaneIndex;
    public int lastConnectorIndex = -1;

    /// <summary>Index of the connector chosen at the end of the current lane (-1 when the lane is a dead end).</summary>
    public int selectedConnector = -1;
    public TSLaneConnector lastSelectedConnector;

    public Vector3 RelativeWaypointPosition;
    public Vector3 RelativeWaypointPositionOnCar;
    public float relativeWPosMagnitude;

    /// <summary>True until the car has moved past its first waypoint.</summary>
    public bool starting = true;

    /// <summary>Speed limit the car follows now, km/h (lane limit capped by the car's own top speed).</summary>
    public float currentMaxSpeed;

    public Queue<TSReservedPoints> reservedPoints = new Queue<TSReservedPoints>();

    private readonly List<int> _occupiedLanes = new List<int>();
    private float _carOcupationLenght;
    protected TSTrafficAI trafficAI;

    /// <summary>Length, in metres, the car takes on a lane (its depth plus a safety gap).</summary>
    public float CarOcupationLenght
    {
        get { return _carOcupationLenght; }
    }

    public virtual void Awake()
    {
        trafficAI = GetComponent<TSTrafficAI>();
    }

    public void SetCarOccupationLength()
    {
        if (trafficAI == null)
        {
            trafficAI = GetComponent<TSTrafficAI>();
        }
        _carOcupationLenght = (trafficAI != null ? trafficAI.carDepth : 4.5f) + 2f;
    }

    /// <summary>Counts the car as occupying the lane (so spawners stop adding cars to full lanes).</summary>
    public void AddOcupiedLane(int lane)
    {
        if (!_occupiedLanes.Contains(lane))
        {
            _occupiedLanes.Add(lane);
        }
    }

    /// <summary>Frees the occupation the car put on the lane.</summary>
    public void RemoveOcupiedLane(int lane)
    {
        if (_occupiedLanes.Remove(lane) && lanes != null && lane >= 0 && lane < lanes.Length && lanes[lane].totalDistance > 0f)
        {
            lanes[lane].totalOcupation = Mathf.Max(0f, lanes[lane].totalOcupation - Mathf.Round(CarOcupationLenght / lanes[lane].totalDistance * 100f));
        }
    }

    public void GetLaneMaxSpeed()
    {
        float carMax = trafficAI != null ? trafficAI.MaxCarSpeed : float.MaxValue;
        if (lanes != null && currentLane >= 0 && currentLane < lanes.Length)
        {
            currentMaxSpeed = Mathf.Min(lanes[currentLane].maxSpeed, carMax);
        }
    }

    /// <summary>
    /// Chooses the connector the car takes at the end of its current lane among those that allow its vehicle
    /// type (straight ahead first when there is one, else at random).
    /// </summary>
    public void AddNextTrackToPath()
    {
        selectedConnector = -1;
        if (lanes == null || currentLane < 0 || currentLane >= lanes.Length)
        {
            return;
        }
        var connectors = lanes[currentLane].connectors;
        var allowed = new List<int>();
        for (int i = 0; i < connectors.Length; i++)
        {
            if (trafficAI == null || ((int)connectors[i].vehicleType & (1 << (int)trafficAI.myVehicleType)) > 0)
            {
                allowed.Add(i);
            }
        }
        if (allowed.Count == 0)
        {
            return;
        }
        int straight = allowed.FindIndex(i => connectors[i].direction == TSLaneConnector.Direction.Straight);
        selectedConnector = straight >= 0 && Random.value < 0.5f ? allowed[straight] : allowed[Random.Range(0, allowed.Count)];
    }

    /// <summary>
    /// Moves on to the next track when the waypoints are done: from a lane onto its selected connector, or from
    /// a connector onto the lane it leads to. Returns false when there is nowhere to go (dead end) or when a
    /// traffic light holds the connector.
    /// </summary>
    public bool AdvanceTrack(out bool deadEnd)
    {
        deadEnd = false;
        if (!travelingOnConector)
        {
            if (selectedConnector < 0 || selectedConnector >= lanes[currentLane].connectors.Length)
            {
                deadEnd = true;
                return false;
            }
            var connector = lanes[currentLane].connectors[selectedConnector];
            if (connector.connectorReservedByTrafficLight)
            {
                return false;
            }
            if (connector.points.Length == 0)
            {
                lastSelectedConnector = connector;
                return GoToLane(connector.nextLane);
            }
            lastWaypoints = waypoints;
            lastLaneIndex = currentLane;
            lastConnectorIndex = selectedConnector;
            lastSelectedConnector = connector;
            wasTravelingOnConnector = false;
            travelingOnConector = true;
            waypoints = connector.points;
            currentWaypoint = 0;
            return true;
        }
        return GoToLane(lastSelectedConnector.nextLane);
    }

    private bool GoToLane(int lane)
    {
        if (lane < 0 || lane >= lanes.Length || lanes[lane].points.Length == 0)
        {
            return false;
        }
        RemoveOcupiedLane(currentLane);
        lastLane = currentLane;
        wasTravelingOnConnector = travelingOnConector;
        travelingOnConector = false;
        currentLane = lane;
        lastWaypoints = waypoints;
        waypoints = lanes[lane].points;
        currentWaypoint = 0;
        if (lanes[lane].totalDistance > 0f)
        {
            lanes[lane].totalOcupation += Mathf.Round(CarOcupationLenght / lanes[lane].totalDistance * 100f);
        }
        AddOcupiedLane(lane);
        GetLaneMaxSpeed();
        AddNextTrackToPath();
        return true;
    }

    /// <summary>
    /// Frees the points the car holds. freeLaneOccupation also frees the lanes' occupation; keepCurrentPoint
    /// keeps the point the car stands on reserved.
    /// </summary>
    public void UnreserveAll(bool freeLaneOccupation, bool keepCurrentPoint)
    {
        int id = GetInstanceID();
        var kept = new Queue<TSReservedPoints>();
        while (reservedPoints.Count > 0)
        {
            var reserved = reservedPoints.Dequeue();
            TSPoints point = GetPoint(reserved);
            if (keepCurrentPoint && reserved.lane == currentLane && reserved.point == currentWaypoint)
            {
                kept.Enqueue(reserved);
                continue;
            }
            if (point != null)
            {
                point.Unreserve(id);
            }
        }
        reservedPoints = kept;
        if (freeLaneOccupation)
        {
            foreach (int lane in _occupiedLanes.ToArray())
            {
                RemoveOcupiedLane(lane);
            }
        }
    }

    /// <summary>Reserves the given waypoint of the current track for this car.</summary>
    public void Reserve(int pointIndex)
    {
        if (waypoints == null || pointIndex < 0 || pointIndex >= waypoints.Length)
        {
            return;
        }
        waypoints[pointIndex].Reserve(GetInstanceID(), trafficAI);
        reservedPoints.Enqueue(new TSReservedPoints
        {
            lane = travelingOnConector ? lastLaneIndex : currentLane,
            connector = travelingOnConector ? lastConnectorIndex : -1,
            point = pointIndex
        });
    }

    /// <summary>Frees the oldest reserved points, keeping the newest keep of them.</summary>
    public void ReleaseOldest(int keep)
    {
        int id = GetInstanceID();
        while (reservedPoints.Count > keep)
        {
            TSPoints point = GetPoint(reservedPoints.Dequeue());
            if (point != null)
            {
                point.Unreserve(id);
            }
        }
    }

    private TSPoints GetPoint(TSReservedPoints reserved)
    {
        if (lanes == null || reserved.lane < 0 || reserved.lane >= lanes.Length || lanes[reserved.lane] == null)
        {
            return null;
        }
        var lane = lanes[reserved.lane];
        TSPoints[] points = reserved.connector >= 0 && reserved.connector < lane.connectors.Length ? lane.connectors[reserved.connector].points : lane.points;
        return points != null && reserved.point >= 0 && reserved.point < points.Length ? points[reserved.point] : null;
    }
}
