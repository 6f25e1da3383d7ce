using Zenject;

namespace TellaDor.Services
{
    /// <summary>
    /// Keeps the driving events of the exercise in the persistent trace (IPersistentService): each event saved is one
    /// line of the trace file.
    /// </summary>
    public class DrivingEventsService : IDrivingEventsService
    {
        [Inject]
        private IPersistentService persistentService;

        public void Initialize()
        {
        }

        public void SaveDrivingEvent(IDrivingEvent drivingEvent)
        {
            persistentService.WriteTrace(drivingEvent);
        }
    }
}
