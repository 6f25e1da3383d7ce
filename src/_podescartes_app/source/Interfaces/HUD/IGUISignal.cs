/*
 * Mutable int signal, passed as the cancel or accept signal of popup messages.
 */
namespace TellaDor.HUD
{
	
	public interface IGUISignal
	{
		int signal {get;set;}
	}

}
