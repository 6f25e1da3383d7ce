/*
 * Wraps the numeric playing id that the sound engine returns when an event is posted, so the event
 * can be stopped later.
 */
namespace TellaDor.Services.Audio
{
	public class PlayingAudioId
	{
		#region Atributes
		public uint Id { get; }
		#endregion
		
		#region Constructors
		public PlayingAudioId(uint id)
		{
			Id = id;
		}
		#endregion
	}
}
