/*
 * Mutable popup settings: title, message, icon and atlas, a buttons value, auto-close timing,
 * monitor placement, VR visibility, whether the screen is hidden on show, and the accept and
 * cancel button signal strings.
 */
namespace TellaDor.HUD
{
	public interface IPopupData 
	{
		string title { get; set;}
		string message { get; set;}
		string icon { get; set;}
		string atlas { get; set;}
		int buttons {get; set;}
		float closeAt { get; set;}
		bool autoClose { get; set; }
		bool hideScreenOnShow { get; set; }
		
		bool defaultMonitor { get; set; }
		int numMonitorContainer { get; set; }
		string acceptButtonSignal { get; set; }
		string cancelButtonSignal { get; set; }
		bool ShowInVR { get; set; }
	}

}
