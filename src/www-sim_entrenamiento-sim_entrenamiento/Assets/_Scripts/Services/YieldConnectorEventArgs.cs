using System;

/// <summary>
/// A junction ahead of the user vehicle where it must give way: the connector it would take has a lower priority
/// than another connector into the same lane.
/// </summary>
public class YieldConnectorEventArgs : EventArgs
{
    public TSPoints Point { get; private set; }
    public TSLaneConnector Connector { get; private set; }

    public YieldConnectorEventArgs(TSPoints point, TSLaneConnector connector)
    {
        Point = point;
        Connector = connector;
    }
}
