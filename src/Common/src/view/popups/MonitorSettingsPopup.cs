using System;
using TellaDor.Services;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	/// <summary>
	/// The monitor settings popup (MonitorSettingsPrefab, MonitorSettingsPopupData): the operator nudges the position
	/// and the scale of a HUD monitor with its sliders, each change moving the monitor (setConfigurationMonitor); its
	/// cancel button puts the monitor back where ConfigurationMonitors.xml has it (resetConfigurationMonitor), its
	/// accept button leaves it where it is.
	/// </summary>
	public class MonitorSettingsPopup : SimplePopup
	{
		public Slider positionX;
		public Slider positionY;
		public Slider scaleX;
		public Slider scaleY;

		private int monitor;

		public override void Show(IPopupData data, Func<string, bool> callback)
		{
			base.Show(data, signal => Answer(signal) && (callback == null || callback(signal)));

			MonitorSettingsPopupData monitorData = data as MonitorSettingsPopupData;
			monitor = monitorData != null && monitorData.hMonitorSettings != null ? monitorData.hMonitorSettings.monitor : 0;

			HUDMonitor hMonitor = GUIService.GetMonitors[monitor];
			positionX.SetValueWithoutNotify(hMonitor.m_offsetPosition.x);
			positionY.SetValueWithoutNotify(hMonitor.m_offsetPosition.y);
			scaleX.SetValueWithoutNotify(hMonitor.m_offsetScale.x);
			scaleY.SetValueWithoutNotify(hMonitor.m_offsetScale.y);
			foreach (Slider slider in new[] { positionX, positionY, scaleX, scaleY })
			{
				slider.onValueChanged.AddListener(value => Apply());
			}
		}

		private void Apply()
		{
			HUDMonitor hMonitor = GUIService.GetMonitors[monitor];
			hMonitor.m_offsetPosition = new Vector3(positionX.value, positionY.value, 0.0f);
			hMonitor.m_offsetScale = new Vector3(scaleX.value, scaleY.value, 0.0f);
			((AbstractStateMachineGUIService)GUIService).setConfigurationMonitor(monitor);
		}

		private bool Answer(string signal)
		{
			if (signal == DIALOG_SIGNAL.CANCEL.ToString())
			{
				((AbstractStateMachineGUIService)GUIService).resetConfigurationMonitor(monitor);
			}

			return true;
		}
	}
}
