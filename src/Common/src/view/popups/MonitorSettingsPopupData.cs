/*
 * Popup data carrying monitor settings; its title and message overrides simply store and return
 * private fields.
 */
using UnityEngine;

namespace TellaDor.HUD
{
	public class MonitorSettingsPopupData : PopUpData
	{
		public HMonitorSettings hMonitorSettings;

		string _title;
		public override string title {
			get {
				return _title;
			}
			set
			{
				_title = value;
			}
		}

		string _message;
		public override string message {
			get {
				return _message;
			}
			set
			{
				_message = value;
			}
		}
	}
}
