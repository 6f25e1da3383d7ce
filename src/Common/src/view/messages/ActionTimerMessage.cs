/*
 * Message data that carries a completion time for a timed action.
 */
namespace TellaDor.HUD
{
	public class ActionTimerMessage : BasicMessageData
	{
		public float completionTime;

		public ActionTimerMessage(float completionTime)
		{
			this.completionTime = completionTime;
		}

	}
}
