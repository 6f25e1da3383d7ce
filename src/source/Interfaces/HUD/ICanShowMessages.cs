/*
 * Message display contract; the parameterless and string overloads are obsolete in favour of
 * ShowMessage(IHUDMessage).
 */
namespace TellaDor.HUD
{
	public interface ICanShowMessages
	{
		[System.Obsolete ("Usar ShowMessage(IHUDMessage)")]
		void ShowMessage();
		
		[System.Obsolete ("Usar ShowMessage(IHUDMessage)")]
		void ShowMessage(string message);

		void ShowMessage(IHUDMessage message);
		
		void HideMessage();
		
	}
}
