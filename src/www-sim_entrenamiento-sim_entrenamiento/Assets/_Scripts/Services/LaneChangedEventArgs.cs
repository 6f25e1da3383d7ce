using System;

/// <summary>
/// Where the user vehicle is on the traffic network, and where it was before (SMKTrafficPlayerFinder events).
/// Connector is -1 when the vehicle is on the lane itself.
/// </summary>
public class LaneChangedEventArgs : EventArgs
{
    public int Lane { get; private set; }
    public int Connector { get; private set; }
    public int Point { get; private set; }
    public int PreviousLane { get; private set; }
    public int PreviousConnector { get; private set; }
    public int PreviousPoint { get; private set; }

    /// <summary>+1 when the vehicle drives the way the lane goes, -1 against it.</summary>
    public int LaneDirection { get; private set; }

    public LaneChangedEventArgs(int lane, int connector, int point, int previousLane, int previousConnector, int previousPoint, int laneDirection)
    {
        Lane = lane;
        Connector = connector;
        Point = point;
        PreviousLane = previousLane;
        PreviousConnector = previousConnector;
        PreviousPoint = previousPoint;
        LaneDirection = laneDirection;
    }
}
