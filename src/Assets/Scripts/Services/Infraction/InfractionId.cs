namespace TellaDor.Services
{
    /// <summary>
    /// Identifier of an infraction type. The numeric value is the code written in the exercise
    /// results (HistoryLog formats it as "000") and the one carried by the network infraction messages.
    /// </summary>
    public enum InfractionId
    {
        None = 0,
        WrongGearShift = 1,
        NeutralGearDriving = 2,
        FreeAcceleration = 3,
        EngineStartInGear = 4,

        /// <summary>An infraction that the exercise's own script declares (an FSM-scripted infraction).</summary>
        ExerciseRule = 5,

        /// <summary>A traffic light passed on red or yellow (the exercise's traffic script sees it from the perception).</summary>
        RedTrafficLight = 6,

        /// <summary>A stop sign passed without stopping (the exercise's traffic script sees it from the perception).</summary>
        StopSign = 7,

        // The rule-based detectors of the machines and vehicles (the "infractions" prefab).
        Overturn = 8,
        Inclination = 9,
        Kickstand = 10,
        DrivingWithLifterRaised = 11,
        EngineStopedWithElevatedFork = 12,
        ForkliftOperationWithCargo = 13,
        ParkWithBucketRaised = 14,
        PowerLineCollision = 15,
        OperatorsSecurityDistance = 16,
        Offroad = 17,
        RotaryLights = 18,

        /// <summary>A snow plough driven too fast with its blades in the snow (CheckSpeedRemovingSnow).</summary>
        SpeedRemovingSnow = 19
    }
}
