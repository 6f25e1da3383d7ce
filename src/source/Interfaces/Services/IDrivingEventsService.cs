/*
 * Driving events carry a timestamp and a description; a Zenject-initializable service saves them.
 */
namespace TellaDor.Services
{
	public interface IDrivingEvent : IPersistent
	{
		float TimeStamp { get; }
		string Description { get; }
	}

	public interface IDrivingEventsService : Zenject.IInitializable
	{
		void SaveDrivingEvent(IDrivingEvent drivingEvent);
	}
}
