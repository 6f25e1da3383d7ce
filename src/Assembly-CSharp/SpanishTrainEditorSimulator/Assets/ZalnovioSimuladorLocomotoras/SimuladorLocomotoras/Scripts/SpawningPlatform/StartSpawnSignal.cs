/*
 * Declares Zenject signal classes; VehicleEnterInZone carries one bool argument.
 */
using Zenject;

public class StartSpawnSignal : Signal<StartSpawnSignal> { }

public class EndSpawnSignal : Signal<StartSpawnSignal> { }

public class VehicleEnterInZone : Signal<VehicleEnterInZone,bool> { }
