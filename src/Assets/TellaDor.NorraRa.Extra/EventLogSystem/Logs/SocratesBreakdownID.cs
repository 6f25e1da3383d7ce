namespace TellaDor.EventLog
{
    /// <summary>
    /// Breakdown codes of the Socrates results (EVENT_ID of a BreakdownHistoryLog, written as "000").
    /// A vehicle breakdown maps here by name (VehicleDynamics.Breakdown.Id); names Socrates does not know give Unknown.
    /// </summary>
    public enum SocratesBreakdownID
    {
        Unknown = 0,
        EngineFailure,
        Overheating,
        NoFuel,
        LightsFailure,
        EmptyBatteryFailure,
        BrakeFailure,
        ClutchBroken,
        SteeringBroken,
        SuspensionFailure,
        Puncture,
        BlowoutLeftTire,
        Wheel,
        BrokenWheel,
        HighCoolingLiquidTemperature,
        MissingCoolingLiquidTemperatureFeedback,
        LowMotorOilPreassure,
        HighMotorOilTemperature,
        LowTransmissionOilTemperature,
        HighHydraulicOilTemperature
    }
}
