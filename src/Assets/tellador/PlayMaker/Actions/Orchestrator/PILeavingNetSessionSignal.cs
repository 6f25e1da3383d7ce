using Zenject;

/// <summary>
/// Signal: the instructor station acknowledged that the simulator leaves the network session.
/// </summary>
public class PILeavingNetSessionSignal : Signal<PILeavingNetSessionSignal> { }
