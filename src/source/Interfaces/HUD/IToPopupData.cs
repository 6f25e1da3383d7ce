/*
 * Objects with a settable title that can convert themselves into PopUpData.
 */
namespace TellaDor.HUD
{
	public interface IToPopupData
	{

		string Title { get; set;}

		PopUpData ToPopupData();

	}

}
