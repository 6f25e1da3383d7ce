using TellaDor.Services;

namespace TellaDor.HUD
{
	public class InfractionPopupData : PopUpData
	{
		public Infraction.Category InfractionCategory { get; set; }
	}
}
