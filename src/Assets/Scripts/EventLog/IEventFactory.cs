using System;

namespace TellaDor.EventLog
{
    /// <summary>
    /// Turns the events of one part of the simulation (vehicle, traffic, passengers, environment, orchestrator)
    /// into history logs for the exercise's event list (collected by the EventHistoryLogger).
    /// </summary>
    public interface IEventFactory : IDisposable
    {
        /// <summary>Raised with each new log entry.</summary>
        event Action<EventHistoryLog> OnEvent;

        /// <summary>Subscribes to the source of events.</summary>
        void Init();
    }
}
