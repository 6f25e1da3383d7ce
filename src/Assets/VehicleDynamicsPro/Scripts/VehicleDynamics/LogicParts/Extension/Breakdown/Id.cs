namespace VehicleDynamics.Breakdown
{
    /// <summary>
    /// Breakdowns (failures) the instructor can trigger on a vehicle.
    /// </summary>
    public enum Id
    {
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
