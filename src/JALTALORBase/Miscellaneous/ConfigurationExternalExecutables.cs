namespace TellaDor.Common.ScenarioCommon
{

    /// <summary>
    /// Class that provides the constant values of the calibration executable names.
    /// </summary>
    public sealed class ConfigurationExternalExecutables
    {
        /// <summary>
        /// There is one entry today. It is a static array, so every reader shares the same
        /// instance.
        /// </summary>
        public static string[] EXECUTABLE_NAMES = new string[] { "BabelCalibration" };
    }
}
