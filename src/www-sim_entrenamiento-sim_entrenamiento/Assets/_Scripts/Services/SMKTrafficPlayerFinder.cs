using System;
using UnityEngine;

/// <summary>
/// Rides on the user vehicle and finds where it is on the traffic network: the nearest lane (or connector) point.
/// Raises LaneChanged when the point changes and ForcedLaneUpdating when the vehicle is respawned.
/// </summary>
[RequireComponent(typeof(SMKPlayerReservePoints))]
public class SMKTrafficPlayerFinder : MonoBehaviour
{
    #region class properties

    [Tooltip("Farthest a lane point may be, in metres, for the vehicle to count as on that lane.")]
    public float maxDistanceToLane = 8f;

    [Tooltip("Seconds between searches over the whole network while the vehicle is off the lanes.")]
    public float fullSearchInterval = 0.5f;

    /// <summary>Lane the vehicle is on (-1 when off the network).</summary>
    public int laneFound = -1;

    /// <summary>Point of the lane (or of the connector) the vehicle is at.</summary>
    public int pointFound = -1;

    /// <summary>Connector of laneFound the vehicle is on (-1 when on the lane itself).</summary>
    public int connectorFound = -1;

    public event EventHandler<LaneChangedEventArgs> LaneChanged;
    public event Action<LaneChangedEventArgs> ForcedLaneUpdating;

    private TSMainManager _manager;
    private float _nextFullSearch;
    private int _laneDirection = 1;

    #endregion

    /// <summary>Distance, metres, from the vehicle to the point it is at.</summary>
    public float CurrentDistanceToPoint { get; private set; }

    /// <summary>Traffic network the vehicle is searched on.</summary>
    public TSMainManager Manager
    {
        get { return _manager; }
    }

    /// <summary>+1 when the vehicle drives the way its lane goes, -1 against it.</summary>
    public int LaneDirection
    {
        get { return _laneDirection; }
    }

    #region class methods

    public void Initialize(TSMainManager manager)
    {
        _manager = manager;
        laneFound = -1;
        pointFound = -1;
        connectorFound = -1;
        _nextFullSearch = 0f;
    }

    /// <summary>
    /// The vehicle was put somewhere else: searches the whole network again and reports the new place.
    /// </summary>
    public void VehicleRespawn()
    {
        int lane, connector, point;
        float distance;
        if (!SearchAll(out lane, out connector, out point, out distance))
        {
            laneFound = pointFound = connectorFound = -1;
            return;
        }
        var args = Apply(lane, connector, point, distance);
        if (ForcedLaneUpdating != null)
        {
            ForcedLaneUpdating(args);
        }
    }

    private void Update()
    {
        if (_manager == null || _manager.lanes == null || _manager.lanes.Length == 0)
        {
            return;
        }

        int lane = -1, connector = -1, point = -1;
        float distance = float.MaxValue;
        bool found = laneFound >= 0 && SearchNear(out lane, out connector, out point, out distance);
        if (!found)
        {
            if (Time.time < _nextFullSearch)
            {
                return;
            }
            _nextFullSearch = Time.time + fullSearchInterval;
            found = SearchAll(out lane, out connector, out point, out distance);
        }
        if (!found)
        {
            laneFound = pointFound = connectorFound = -1;
            return;
        }

        CurrentDistanceToPoint = distance;
        if (lane == laneFound && connector == connectorFound && point == pointFound)
        {
            return;
        }
        var args = Apply(lane, connector, point, distance);
        if (LaneChanged != null)
        {
            LaneChanged(this, args);
        }
    }

    private LaneChangedEventArgs Apply(int lane, int connector, int point, float distance)
    {
        TSPoints[] points = PointsOf(lane, connector);
        Vector3 along = points.Length < 2 ? transform.forward
            : point < points.Length - 1 ? points[point + 1].point - points[point].point
            : points[point].point - points[point - 1].point;
        _laneDirection = Vector3.Dot(along, transform.forward) >= 0f ? 1 : -1;

        var args = new LaneChangedEventArgs(lane, connector, point, laneFound, connectorFound, pointFound, _laneDirection);
        laneFound = lane;
        connectorFound = connector;
        pointFound = point;
        CurrentDistanceToPoint = distance;
        return args;
    }

    /// <summary>Searches the current lane or connector, the lane's connectors and the lanes they lead to.</summary>
    private bool SearchNear(out int lane, out int connector, out int point, out float distance)
    {
        lane = connector = point = -1;
        distance = float.MaxValue;
        if (laneFound >= _manager.lanes.Length)
        {
            return false;
        }
        Search(laneFound, -1, ref lane, ref connector, ref point, ref distance);
        var laneInfo = _manager.lanes[laneFound];
        for (int c = 0; c < laneInfo.connectors.Length; c++)
        {
            Search(laneFound, c, ref lane, ref connector, ref point, ref distance);
            Search(laneInfo.connectors[c].nextLane, -1, ref lane, ref connector, ref point, ref distance);
        }
        return lane >= 0 && distance <= maxDistanceToLane;
    }

    private bool SearchAll(out int lane, out int connector, out int point, out float distance)
    {
        lane = connector = point = -1;
        distance = float.MaxValue;
        if (_manager == null || _manager.lanes == null)
        {
            return false;
        }
        for (int l = 0; l < _manager.lanes.Length; l++)
        {
            if (_manager.lanes[l] == null)
            {
                continue;
            }
            Search(l, -1, ref lane, ref connector, ref point, ref distance);
            for (int c = 0; c < _manager.lanes[l].connectors.Length; c++)
            {
                Search(l, c, ref lane, ref connector, ref point, ref distance);
            }
        }
        return lane >= 0 && distance <= maxDistanceToLane;
    }

    private void Search(int l, int c, ref int lane, ref int connector, ref int point, ref float distance)
    {
        TSPoints[] points = PointsOf(l, c);
        Vector3 position = transform.position;
        for (int p = 0; p < points.Length; p++)
        {
            float d = (points[p].point - position).magnitude;
            if (d < distance)
            {
                distance = d;
                lane = l;
                connector = c;
                point = p;
            }
        }
    }

    private TSPoints[] PointsOf(int lane, int connector)
    {
        if (lane < 0 || lane >= _manager.lanes.Length || _manager.lanes[lane] == null)
        {
            return new TSPoints[0];
        }
        var laneInfo = _manager.lanes[lane];
        if (connector < 0)
        {
            return laneInfo.points ?? new TSPoints[0];
        }
        return connector < laneInfo.connectors.Length ? laneInfo.connectors[connector].points ?? new TSPoints[0] : new TSPoints[0];
    }

    #endregion
}
