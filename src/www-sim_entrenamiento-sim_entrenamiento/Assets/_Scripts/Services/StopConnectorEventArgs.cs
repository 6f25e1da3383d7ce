using System;

/// <summary>
/// A stop sign ahead of the user vehicle: the first point of the connector that starts with it.
/// </summary>
public class StopConnectorEventArgs : EventArgs
{
    public TSPoints Point { get; private set; }
    public TSLaneConnector Connector { get; private set; }

    public StopConnectorEventArgs(TSPoints point, TSLaneConnector connector)
    {
        Point = point;
        Connector = connector;
    }
}
