using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rides on the user vehicle beside SMKTrafficPlayerFinder and reserves the lane points under it and just ahead, so the
/// traffic cars treat the user like one of them (they do not drive into points the user holds). Reports the stop
/// signs and traffic lights at the end of the user's lane.
/// </summary>
public class SMKPlayerReservePoints : MonoBehaviour
{
    #region class properties

    [Tooltip("Metres ahead of the vehicle whose lane points it holds.")]
    public float reserveDistance = 15f;

    [Tooltip("Metres before the end of the lane at which stops and traffic lights are reported.")]
    public float lookAheadDistance = 40f;

    /// <summary>
    /// Set when the user got into a point a traffic car held (forced its way in): the user may then hold points
    /// other cars hold until it leaves the connector.
    /// </summary>
    public bool AllowedReserveAfterPriority;

    /// <summary>
    /// The bodies of the vehicle and its trailers (the traffic service's bounds of them): the points under them are
    /// held too, so that what follows stops behind the rear.
    /// </summary>
    public readonly List<Collider> Bodies = new List<Collider>();

    public event EventHandler<StopConnectorEventArgs> StopConnectorFound;
    public event EventHandler<TrafficLightEventArgs> TrafficLightFound;
    public event EventHandler<YieldConnectorEventArgs> YieldConnectorFound;

    private SMKTrafficPlayerFinder _finder;
    private readonly List<TSPoints> _reserved = new List<TSPoints>();
    private int _reportedLane = -1;

    #endregion

    /// <summary>Reservation id the user's points carry (TSPoints.reservationID).</summary>
    public int Id
    {
        get { return GetInstanceID(); }
    }

    /// <summary>Metres from the lane point the vehicle is at back to the rear of its bodies.</summary>
    public float DistanceToRear { get; private set; }

    #region class methods

    private void Update()
    {
        if (_finder == null)
        {
            _finder = GetComponent<SMKTrafficPlayerFinder>();
            if (_finder != null)
            {
                _finder.ForcedLaneUpdating += args => _reportedLane = -1;
            }
        }
        var manager = _finder != null ? _finder.Manager : null;
        if (manager == null || manager.lanes == null || _finder.laneFound < 0 || _finder.laneFound >= manager.lanes.Length)
        {
            ReleaseAll();
            return;
        }

        TSLaneInfo lane = manager.lanes[_finder.laneFound];
        TSPoints[] points = _finder.connectorFound >= 0 && _finder.connectorFound < lane.connectors.Length
            ? lane.connectors[_finder.connectorFound].points
            : lane.points;
        if (_finder.connectorFound < 0)
        {
            AllowedReserveAfterPriority = false;
        }

        ReserveAhead(points, _finder.pointFound);

        if (_finder.laneFound != _reportedLane)
        {
            _reportedLane = -1;
        }
        if (_finder.connectorFound < 0)
        {
            ReportLaneEnd(lane, _finder.laneFound, _finder.pointFound);
        }
    }

    private void OnDisable()
    {
        ReleaseAll();
    }

    private void ReserveAhead(TSPoints[] points, int from)
    {
        var keep = new List<TSPoints>();
        float distance = 0f;
        int first = Mathf.Max(0, from);
        DistanceToRear = first < points.Length ? ToRear(points[first].point) : 0f;
        for (; first > 0 && -distance < DistanceToRear; first--)
        {
            distance -= points[first - 1].distanceToNextPoint;
        }
        for (int i = first; i < points.Length && distance <= reserveDistance; i++)
        {
            var point = points[i];
            bool mine = point.reservationID == Id;
            if (mine || point.reservationID == 0 || AllowedReserveAfterPriority)
            {
                point.reservationID = Id;
                point.carwhoReserved = null;
                keep.Add(point);
            }
            distance += point.distanceToNextPoint;
        }
        foreach (var point in _reserved)
        {
            if (!keep.Contains(point) && point.reservationID == Id)
            {
                point.reservationID = 0;
            }
        }
        _reserved.Clear();
        _reserved.AddRange(keep);
    }

    /// <summary>Metres from the point back to the rear of the bodies (their farthest point behind it).</summary>
    private float ToRear(Vector3 point)
    {
        float rear = 0f;
        foreach (var body in Bodies)
        {
            rear = Mathf.Max(rear, Vector3.Dot(point - body.ClosestPoint(point - transform.forward * 100f), transform.forward));
        }
        return rear;
    }

    private void ReleaseAll()
    {
        foreach (var point in _reserved)
        {
            if (point.reservationID == Id)
            {
                point.reservationID = 0;
            }
        }
        _reserved.Clear();
        _reportedLane = -1;
    }

    /// <summary>Once per approach to a lane's end (the lane is forgotten once the user is on another or respawned),
    /// when the user nears it: its traffic light, stop connectors and yield connectors.</summary>
    private void ReportLaneEnd(TSLaneInfo lane, int laneIndex, int point)
    {
        if (laneIndex == _reportedLane || point < 0)
        {
            return;
        }
        float toEnd = 0f;
        for (int i = point; i < lane.points.Length; i++)
        {
            toEnd += lane.points[i].distanceToNextPoint;
        }
        if (toEnd > lookAheadDistance)
        {
            return;
        }
        _reportedLane = laneIndex;

        if (lane.trafficLight != null && TrafficLightFound != null)
        {
            TrafficLightFound(this, new TrafficLightEventArgs(lane.trafficLight));
        }
        foreach (var connector in lane.connectors)
        {
            if (connector.points.Length == 0)
            {
                continue;
            }
            if (connector.userForcedStop && StopConnectorFound != null)
            {
                StopConnectorFound(this, new StopConnectorEventArgs(connector.points[0], connector));
            }
            if (YieldConnectorFound != null && HasPriorityOver(connector))
            {
                YieldConnectorFound(this, new YieldConnectorEventArgs(connector.points[0], connector));
            }
        }
    }

    /// <summary>True when another connector into the same lane has a higher priority than this one.</summary>
    private bool HasPriorityOver(TSLaneConnector connector)
    {
        var manager = _finder.Manager;
        foreach (var lane in manager.lanes)
        {
            if (lane == null)
            {
                continue;
            }
            foreach (var other in lane.connectors)
            {
                if (other != connector && other.nextLane == connector.nextLane && other.priority > connector.priority)
                {
                    return true;
                }
            }
        }
        return false;
    }

    #endregion
}
