namespace TellaDor.Services.Telemetry
{
    /// <summary>
    /// Ranges of the telemetry values that a panel scales onto its drawing: the forks' lift (m) and tilt (degrees) as
    /// far as the forklift's mast moves them (Fork's limits).
    /// </summary>
    public static class TelemetryIdInfo
    {
        public const float ForkLiftMinValue = 0f;
        public const float ForkLiftMaxValue = 3f;
        public const float ForkTiltMinValue = -6f;
        public const float ForkTiltMaxValue = 10f;
    }
}
