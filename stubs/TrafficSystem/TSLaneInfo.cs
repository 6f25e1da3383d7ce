// Stand-in for iTS (Intelligent Traffic System)'s TSLaneInfo: one lane of the traffic network (points, connectors to next lanes, speed limit, allowed vehicle types, occupation).
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TSLaneInfo
{
    /// <summary>
    /// Kinds of traffic entities. A lane's vehicleType field is a bit mask: bit (1 &lt;&lt; (int)type) set when the
    /// type may use the lane.
    /// </summary>
    public enum VehicleType
    {
        Light,
        Medium,
        Heavy,
        Heavy_Machinery,
        Train,
        Pedestrians,
        /// <summary>Older name of Pedestrians, still used by some callers.</summary>
        Pedestrian = Pedestrians
    }

    /// <summary>Start point of the lane.</summary>
    public Vector3 conectorA;

    /// <summary>End point of the lane.</summary>
    public Vector3 conectorB;

    /// <summary>Editor points between conectorA and conectorB the lane was drawn with.</summary>
    public List<Vector3> middlePoints = new List<Vector3>();

    /// <summary>Resolved waypoints the cars follow, from conectorA to conectorB.</summary>
    public TSPoints[] points = new TSPoints[0];

    /// <summary>Connectors from the end of this lane to the lanes that follow it.</summary>
    public TSLaneConnector[] connectors = new TSLaneConnector[0];

    /// <summary>Speed limit of the lane, km/h.</summary>
    public float maxSpeed = 50f;

    public float laneWidth = 3f;

    /// <summary>Bit mask of the allowed VehicleType values (see VehicleType).</summary>
    public VehicleType vehicleType = (VehicleType)(~(1 << (int)VehicleType.Pedestrians));

    /// <summary>Length of the lane in metres (sum of the points' distanceToNextPoint).</summary>
    public float totalDistance;

    /// <summary>Share of the lane, 0..1, traffic may fill.</summary>
    public float trafficDensity = 1f;

    /// <summary>Per cent of the lane length occupied by cars now.</summary>
    public float totalOcupation;

    /// <summary>Traffic light that rules the end of this lane (null when none).</summary>
    public TSTrafficLight trafficLight;

    /// <summary>True when the given type is allowed on the lane.</summary>
    public bool Allows(VehicleType type)
    {
        return ((int)vehicleType & (1 << (int)type)) > 0;
    }

    /// <summary>Recomputes each point's distanceToNextPoint and the lane's totalDistance.</summary>
    public void UpdateDistances()
    {
        totalDistance = 0f;
        for (int i = 0; i < points.Length; i++)
        {
            points[i].distanceToNextPoint = i < points.Length - 1 ? (points[i + 1].point - points[i].point).magnitude : 0f;
            totalDistance += points[i].distanceToNextPoint;
        }
    }
}
