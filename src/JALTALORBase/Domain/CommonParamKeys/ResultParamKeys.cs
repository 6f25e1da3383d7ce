namespace TellaDor.Common.ScenarioCommon
{

    /// <summary>
    /// Class that provides the constant values used as keys in the dictionary that controls the exercise results.
    /// </summary>
    public sealed class ResultParamKeys
    {

        #region Param KEYS

        /// <summary>
        /// Keys of the results dictionary. PARAM_OBJECTIVES has no RESULTS_ prefix, unlike the
        /// other three.
        /// </summary>
        public const string PARAM_INFRACTIONS = "RESULTS_INFRACTIONS";
        public const string PARAM_PRAXIS_ERROR = "RESULTS_PRAXIS_ERROR";
        public const string PARAM_STATISTICS = "RESULTS_STATISTICS";

        public const string PARAM_OBJECTIVES = "OBJECTIVES";
	
        #endregion

    }
}
