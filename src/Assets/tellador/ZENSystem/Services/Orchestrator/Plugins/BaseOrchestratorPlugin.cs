/*
 * Base class for orchestrator plugins: it raises the initialized, disposed and error events, shows
 * progress text on the HUD and runs an action after a configured delay. Subclasses must call
 * Initialize first, because it stores the HUD message that PrintProgress later fills in and it
 * reads the delay time. The delay is a static field, so it is shared by every plugin, and each
 * Initialize call overwrites it. Injected configuration and coroutine services must be present
 * before Initialize or DoDelay runs.
 */
using UnityEngine;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.Log;
using Zenject;
using System;
using System.Collections.Generic;

namespace TellaDor.Services.Orchestrator.Plugins {
	public abstract class BaseOrchestratorPlugin : IOrchestratorPlugin {
		#region Events
		public event OrchestratorPluginEvent OnPluginInitialized;
		public event OrchestratorPluginEvent OnPluginDisposed;
		public event OrchestratorPluginErrorEvent OnPluginError;
		#endregion

		#region GUIModule

		[Inject]
		private IGUIService guiService;

		#endregion

		#region Injections

		[Inject]
		protected IConfiguration globalConfiguration;

		[Inject]
		protected ICoroutineService hzs;
		#endregion

		private IHUDMessage progressMessage;
		/// <summary>
		/// Static, so it holds the same value for all plugin instances, and it is set by whichever
		/// plugin initialized most recently.
		/// </summary>
		private static float DelayTime;

		private readonly IExtendedLogger logger = LogManager.Instance.GetLogger();

		/// <summary>
		/// Overrides must call this before PrintProgress or DoDelay; otherwise progressMessage is
		/// still null and the delay is stale.
		/// </summary>
		public virtual void Initialize(IHUDMessage progressMessage) {
			this.progressMessage = progressMessage;
			DelayTime = GetLoadDelayTime();
		}

		protected void Initialized() {
			if (ObjectUtil.IsNotNull(OnPluginInitialized)) {
				OnPluginInitialized.Invoke(this);
			}
		}

		protected void Disposed() {
			if (ObjectUtil.IsNotNull(OnPluginDisposed)) {
				OnPluginDisposed.Invoke(this);
			}
		}

		/// <summary>
		/// Listeners get the code and reason given here; nothing is raised when no one has
		/// subscribed.
		/// </summary>
		protected void Failed(int errorCode, string reason) {
			if (ObjectUtil.IsNotNull(OnPluginError)) {
				OnPluginError.Invoke(43, errorCode, reason);
			}
		}

		public abstract void Dispose();

		#region Local Tool Methods

		/// <summary>
		/// This returns at once, and the action runs later from a coroutine owned by this plugin.
		/// </summary>
		protected void DoDelay(string message, Action actionAfterDelay) {
			hzs.StartCoroutine(this, DelayCall(message, actionAfterDelay));
		}

		/// <summary>
		/// The progress text is shown before the wait and the action runs after it, so the message
		/// stays up for the whole delay.
		/// </summary>
		private IEnumerator<float> DelayCall(string message, Action actionAfterDelay) {
			PrintProgress(message);
			yield return CoroutineUtils.WaitForSeconds(DelayTime);
			actionAfterDelay();
		}

		/// <summary>
		/// Any exception from the configuration read, such as a missing key, gives a delay of 0, so
		/// DoDelay then runs its action after the shortest wait.
		/// </summary>
		protected float GetLoadDelayTime() {
			int delay = 0;
			try {
				delay = globalConfiguration.GetIntValue("Configuration_Load_Delay");
			} catch (Exception) {
				delay = 0;
			}
			return delay;
		}

		protected virtual string LogTag() {
			return GetType().ToString();
		}

		protected void Log(string message) {
			logger.Log(LogTag(), message);
		}

		protected void LogWarning(string message) {
			logger.LogWarning(LogTag(), message);
		}

		protected void LogError(string message) {
			logger.LogError(LogTag(), message);
		}

		/// <summary>
		/// Each call rewrites the text of the same HUD message object and shows it again, rather
		/// than making a new message.
		/// </summary>
		protected void PrintProgress(string progress) {
			progressMessage.message = progress;
			guiService.ShowMessage(progressMessage);
		}
		#endregion
	}
}
