/*
 * Implements IHUDMessage directly; its one constructor sets only the text, leaving atlas, icon and
 * hideAt at their defaults.
 */
namespace TellaDor.HUD
{
	public class InterludeMessageData : IHUDMessage
	{
		public string message
		{
			get;
			set;
		}

		public string	atlas
		{
			get;
			set;
		}

		public string	icon
		{
			get;
			set;
		}

		public float	hideAt
		{
			get;
			set;
		}

		public InterludeMessageData(
			string message
		)
		{
			this.message = message;
		
		}
	}
}
