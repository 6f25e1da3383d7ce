// Stand-in for iTS (Intelligent Traffic System)'s TSLaneConnector: the path across a junction from the end of one lane to the start of the next one.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TSLaneConnector
{
    public enum Direction
    {
        Straight,
        Left,
        Right
    }

    public Vector3 conectorA;
    public Vector3 conectorB;
    public List<Vector3> middlePoints = new List<Vector3>();
    public TSPoints[] points = new TSPoints[0];

    /// <summary>Index in TSMainManager.lanes of the lane this connector leads to.</summary>
    public int nextLane;

    public Direction direction;

    /// <summary>Higher priority connectors go first at a junction.</summary>
    public int priority;

    /// <summary>Bit mask of allowed TSLaneInfo.VehicleType values.</summary>
    public TSLaneInfo.VehicleType vehicleType = (TSLaneInfo.VehicleType)(~(1 << (int)TSLaneInfo.VehicleType.Pedestrians));

    /// <summary>True while a traffic light in red or yellow holds the connector.</summary>
    public bool connectorReservedByTrafficLight;

    /// <summary>True when the connector starts with a stop sign every vehicle must stop at.</summary>
    public bool userForcedStop;
}
