/*
 * A controls message that adds no members to BasicMessageData; each constructor passes its
 * arguments straight to the matching base constructor.
 */
namespace TellaDor.HUD
{
	public class ControlsMessageData : BasicMessageData
	{
		public ControlsMessageData() {}
		public ControlsMessageData(
			string message, 
			string icon
		) 
		: base(message, icon) {}

		public ControlsMessageData(
			string message, 
			string icon, 
			string atlas
		) 
		: base(message, icon, atlas) {}

		public ControlsMessageData(
			string message, 
			string icon, 
			string atlas, 
			float hideAt
		) 
		: base(message, icon, atlas, hideAt) {}

	}
}
