using System;

/// <summary>
/// A traffic light ahead of the user vehicle, at the end of its lane.
/// </summary>
public class TrafficLightEventArgs : EventArgs
{
    public TSTrafficLight TrafficLight { get; private set; }

    public TrafficLightEventArgs(TSTrafficLight trafficLight)
    {
        TrafficLight = trafficLight;
    }
}
