using Zenject;

/// <summary>
/// Signal: the instructor station closed its side of the network session.
/// </summary>
public class PIClosedNetSessionSignal : Signal<PIClosedNetSessionSignal> { }
