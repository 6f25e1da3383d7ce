// Stand-in for iTS (Intelligent Traffic System)'s TSTrafficAI: drives a traffic car along its navigator's waypoints, keeping to the speed limit, stopping for traffic lights, for cars ahead and when told to.
using System;
using System.Collections.Generic;
using UnityEngine;

public class TSTrafficAI : MonoBehaviour
{
    public TSLaneInfo.VehicleType myVehicleType = TSLaneInfo.VehicleType.Light;

    /// <summary>Top speed of the car, km/h.</summary>
    public float MaxCarSpeed = 80f;

    /// <summary>Acceleration and braking, km/h per second.</summary>
    public float acceleration = 12f;
    public float brakeDeceleration = 30f;

    public float carDepth = 4.5f;
    public float carWidth = 2f;
    public float carHeight = 1.5f;

    public Transform[] frontWheels = new Transform[0];

    /// <summary>When true the car brakes to a stop and stays stopped.</summary>
    public bool fullStop;

    /// <summary>When true the spawner sends the car back to the pool even if it is near the player.</summary>
    public bool ForcedRespawn;

    /// <summary>Player vehicles this car keeps an eye on.</summary>
    public List<Transform> players = new List<Transform>();

    public TSPoints currenPoint;
    public TSLaneConnector currentConnector;
    public int previousWaypointCurve;
    public int nextPathIndex;
    public float segDistance;
    public int lane;

    /// <summary>Speeds, km/h, the car must brake down to (pending curve or stop limits).</summary>
    public List<float> brakeSpeeds = new List<float>();

    /// <summary>Called when the spawner parks the car far from the player.</summary>
    public Action OnFarRange;

    /// <summary>Raised with the car when it reaches the end of a lane that has no connector.</summary>
    public event Action<object> DeadEndLaneReached;

    /// <summary>Raised every frame the AI has decided the car's throttle (positive) or brake (negative), km/h per second.</summary>
    public event Action<float> OnUpdateAI;

    /// <summary>Raised with the car's speed, km/h, whenever it changes.</summary>
    public event Action<float> UpdateCarSpeed;

    public event Action<bool> OnTurnLeft;
    public event Action<bool> OnTurnRight;

    protected TSNavigation navigation;
    private float _carSpeed;
    private bool _paused;
    private bool _enabled = true;

    /// <summary>Current speed of the car, km/h.</summary>
    public float CarSpeed
    {
        get { return _carSpeed; }
    }

    public TSNavigation NavigateToWaypoints
    {
        get
        {
            if (navigation == null)
            {
                navigation = GetComponent<TSNavigation>();
            }
            return navigation;
        }
    }

    public virtual void Awake()
    {
        navigation = GetComponent<TSNavigation>();
    }

    /// <summary>Switches the car on (drives, visible) or off (parked in the pool).</summary>
    public virtual void Enable(bool enable)
    {
        _enabled = enable;
        if (!enable)
        {
            _carSpeed = 0f;
        }
        gameObject.SetActive(enable);
    }

    /// <summary>Stops the car where it is until Resume.</summary>
    public void Pause()
    {
        _paused = true;
        SetSpeed(0f);
    }

    public void Resume()
    {
        _paused = false;
    }

    protected virtual void Update()
    {
        var nav = NavigateToWaypoints;
        if (!_enabled || _paused || nav == null || nav.waypoints == null || nav.waypoints.Length == 0)
        {
            return;
        }

        float dt = Time.deltaTime;
        float target = fullStop ? 0f : nav.currentMaxSpeed;
        if (brakeSpeeds.Count > 0)
        {
            target = Mathf.Min(target, brakeSpeeds[0]);
        }
        if (IsBlockedAhead(nav, BrakingDistance() + carDepth))
        {
            target = 0f;
        }
        float change = target > _carSpeed ? Mathf.Min(acceleration * dt, target - _carSpeed) : -Mathf.Min(brakeDeceleration * dt, _carSpeed - target);
        if (OnUpdateAI != null)
        {
            OnUpdateAI(dt > 0f ? change / dt : 0f);
        }
        SetSpeed(_carSpeed + change);

        float step = _carSpeed / 3.6f * dt;
        while (step > 0f && nav.waypoints != null && nav.currentWaypoint < nav.waypoints.Length)
        {
            if (IsBlocked(nav, nav.currentWaypoint))
            {
                // Never drives into a point someone else holds.
                SetSpeed(0f);
                break;
            }
            Vector3 goal = nav.waypoints[nav.currentWaypoint].point;
            Vector3 toGoal = goal - transform.position;
            float distance = toGoal.magnitude;
            if (distance > 0.001f)
            {
                transform.rotation = Quaternion.LookRotation(toGoal / distance);
            }
            if (distance > step)
            {
                transform.position += toGoal / distance * step;
                segDistance += step;
                break;
            }
            transform.position = goal;
            step -= distance;
            if (!ReachWaypoint(nav))
            {
                break;
            }
        }
    }

    /// <summary>The car is on its current waypoint: moves the route on. False when the car must stop there.</summary>
    private bool ReachWaypoint(TSNavigation nav)
    {
        currenPoint = nav.waypoints[nav.currentWaypoint];
        nav.Reserve(nav.currentWaypoint);
        nav.ReleaseOldest(2);
        nav.starting = false;
        nav.previousWaypointSteer = nav.currentWaypoint;
        previousWaypointCurve = nav.currentWaypoint;
        nav.currentWaypoint++;
        nav.currentWaypointOnCar = nav.currentWaypoint;
        segDistance = 0f;
        if (nav.currentWaypoint < nav.waypoints.Length)
        {
            return true;
        }

        bool deadEnd;
        bool wasOnConnector = nav.travelingOnConector;
        if (nav.AdvanceTrack(out deadEnd))
        {
            currentConnector = nav.travelingOnConector ? nav.lastSelectedConnector : null;
            lane = nav.currentLane;
            RaiseTurn(wasOnConnector ? null : currentConnector);
            return true;
        }

        // Waits at the end of the track (traffic light) or stops for good (dead end).
        nav.currentWaypoint = nav.waypoints.Length - 1;
        SetSpeed(0f);
        if (deadEnd)
        {
            fullStop = true;
            if (DeadEndLaneReached != null)
            {
                DeadEndLaneReached(this);
            }
        }
        return false;
    }

    /// <summary>Metres the car needs to stop from its current speed.</summary>
    private float BrakingDistance()
    {
        float speed = _carSpeed / 3.6f;
        float deceleration = Mathf.Max(0.1f, brakeDeceleration / 3.6f);
        return speed * speed / (2f * deceleration);
    }

    /// <summary>True when a waypoint of the current track within the given distance is held by someone else.</summary>
    private bool IsBlockedAhead(TSNavigation nav, float distance)
    {
        float travelled = nav.currentWaypoint < nav.waypoints.Length ? (nav.waypoints[nav.currentWaypoint].point - transform.position).magnitude : 0f;
        for (int i = nav.currentWaypoint; i < nav.waypoints.Length && travelled <= distance; i++)
        {
            if (IsBlocked(nav, i))
            {
                return true;
            }
            travelled += nav.waypoints[i].distanceToNextPoint > 0f || i + 1 >= nav.waypoints.Length
                ? nav.waypoints[i].distanceToNextPoint
                : (nav.waypoints[i + 1].point - nav.waypoints[i].point).magnitude;
        }
        return false;
    }

    private bool IsBlocked(TSNavigation nav, int index)
    {
        TSPoints point = nav.waypoints[index];
        if (point.IsFree(nav.GetInstanceID()))
        {
            return false;
        }
        // Held by the user vehicle (no car) or by another car still on the road.
        return point.carwhoReserved == null || (point.carwhoReserved != this && point.carwhoReserved.gameObject.activeInHierarchy);
    }

    private void RaiseTurn(TSLaneConnector connector)
    {
        bool left = connector != null && connector.direction == TSLaneConnector.Direction.Left;
        bool right = connector != null && connector.direction == TSLaneConnector.Direction.Right;
        if (OnTurnLeft != null)
        {
            OnTurnLeft(left);
        }
        if (OnTurnRight != null)
        {
            OnTurnRight(right);
        }
    }

    private void SetSpeed(float speed)
    {
        speed = Mathf.Max(0f, speed);
        if (Mathf.Approximately(speed, _carSpeed))
        {
            _carSpeed = speed;
            return;
        }
        _carSpeed = speed;
        if (UpdateCarSpeed != null)
        {
            UpdateCarSpeed(_carSpeed);
        }
    }
}
