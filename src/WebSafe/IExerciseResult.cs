namespace TellaDor
{
    using System.Collections.Generic;

    /// <summary>
    /// The result of an exercise that is sent to the training-management server when the session ends:
    /// infractions, events, goals and statistics (statistic header -> value).
    /// </summary>
    public interface IExerciseResult
    {
        List<HistoryLog> Infractions { get; set; }

        List<EventHistory> Events { get; set; }

        List<Goal> Goals { get; set; }

        Dictionary<string, string> Statistics { get; set; }
    }
}
