using TellaDor.Configuration;

namespace TellaDor.Services
{
    /// <summary>
    /// Scene service that counts and times the driving actions of the exercise for its results.
    /// </summary>
    public interface IStatisticService : ISceneService
    {
        /// <summary>
        /// The "RESULTS_STATISTICS" results parameter, with one value per statistic shown on the results screen.
        /// </summary>
        ResultsParam GetResultsOfStatistics();
    }
}
