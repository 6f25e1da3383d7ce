// Stand-in for iTS (Intelligent Traffic System)'s TSPoints: one waypoint of a lane or connector, with the reservation the traffic cars put on it.
using System;
using UnityEngine;

[Serializable]
public class TSPoints
{
    public Vector3 point;

    /// <summary>Distance in metres to the next waypoint of the same lane (0 on the last one).</summary>
    public float distanceToNextPoint;

    /// <summary>Instance id of the navigator that reserved the point; 0 when free.</summary>
    public int reservationID;

    /// <summary>Car that reserved the point (null when free).</summary>
    public TSTrafficAI carwhoReserved;

    /// <summary>Points of other lanes or connectors that cross this one (reserving one blocks the others).</summary>
    public TSPoints[] otherConnectorsPoints = new TSPoints[0];

    public TSPoints()
    {
    }

    public TSPoints(Vector3 point)
    {
        this.point = point;
    }

    public bool IsFree(int navigatorId)
    {
        return reservationID == 0 || reservationID == navigatorId;
    }

    public void Reserve(int navigatorId, TSTrafficAI car)
    {
        reservationID = navigatorId;
        carwhoReserved = car;
    }

    public void Unreserve(int navigatorId)
    {
        if (reservationID == navigatorId)
        {
            reservationID = 0;
            carwhoReserved = null;
        }
    }
}
