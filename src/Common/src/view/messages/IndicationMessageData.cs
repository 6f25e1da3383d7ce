/*
 * An indication message that adds no members to BasicMessageData; each constructor passes its
 * arguments straight to the matching base constructor.
 */
namespace TellaDor.HUD
{
	public class IndicationMessageData : BasicMessageData
	{
		public IndicationMessageData() {}
		public IndicationMessageData(
			string message, 
			string icon
		) 
		: base(message, icon) {}

		public IndicationMessageData(
			string message, 
			string icon, 
			string atlas
		) 
		: base(message, icon, atlas) {}

		public IndicationMessageData(
			string message, 
			string icon, 
			string atlas, 
			float hideAt
		) 
		: base(message, icon, atlas, hideAt) {}
	}
}
