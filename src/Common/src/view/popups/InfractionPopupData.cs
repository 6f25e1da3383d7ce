/*
 * Popup data that adds an infraction category, which InfractionPopup uses to pick its icon colour.
 */
using TellaDor.Services;

namespace TellaDor.HUD
{
	public class InfractionPopupData : PopUpData
	{
		public TellaDor.Services.Infraction.Category InfractionCategory { get; set; }
	}
}
