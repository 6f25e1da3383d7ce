/*
 * A HUD message with settable text, icon, atlas name and hide time. Each constructor fills the
 * first one to four of these in that order. Fields it skips keep their defaults: null strings and
 * a zero hideAt.
 */
namespace  TellaDor.HUD
{
	public class BasicMessageData : IHUDMessage
	{
		public string 	message
		{
			get;
			set;
		}

		public string	icon
		{
			get;
			set;
		}

		public string	atlas
		{
			get;
			set;
		}

		public float	hideAt
		{
			get;
			set;
		}

		public BasicMessageData()
		{
		}
		
		public BasicMessageData( string message )
		{
			this.message = message;
		}

		public BasicMessageData( string message, string icon )
		{
			this.message 	= message;
			this.icon 		= icon;
		}

		public BasicMessageData( string message, string icon, string atlas )
		{
			this.message 	= message;
			this.icon 		= icon;
			this.atlas 		= atlas;
		}
		
		public BasicMessageData( string message, string icon, string atlas, float hideAt )
		{
			this.message 	= message;
			this.icon 		= icon;
			this.atlas 		= atlas;
			this.hideAt 	= hideAt;
		}
	}
}
