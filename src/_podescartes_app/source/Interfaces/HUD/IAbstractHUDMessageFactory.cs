/*
 * Factory contract that produces IHUDMessage objects in three shapes: a plain message with an
 * icon, a titled popup with a cancel signal, and a titled dialog with cancel and accept signals.
 * Each shape has a Localized variant that takes keys in place of text.
 */
using UnityEngine;

namespace TellaDor.HUD
{

	public interface IAbstractHUDMessageFactory
	{
		IHUDMessage CreateLocalizedHUDMessage(string messageKey, string icon);
		
		IHUDMessage CreateHUDMessage(string message, string icon);

		IHUDMessage CreateLocalizedPopupDataMessage(string messageKey, string icon, string titlekey, IGUISignal cancelSignal);

		IHUDMessage CreatePopupDataMessage(string message, string icon, string title, IGUISignal cancelSignal);

		IHUDMessage CreateLocalizedPopupDialogDataMessage(string messagekey, string icon, string titlekey, IGUISignal cancelSignal, IGUISignal acceptSignal);
	
		IHUDMessage CreatePopupDialogDataMessage(string message, string icon, string title, IGUISignal cancelSignal, IGUISignal acceptSignal);
		
	}

}
