using Zenject;

/// <summary>
/// Signal: the simulator's network session is closing (the exercise has to end).
/// </summary>
public class SimClosingNetSessionSignal : Signal<SimClosingNetSessionSignal> { }
