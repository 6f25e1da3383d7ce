/*
 * Gets the exercise configuration and parameters from the network for a networked session. If the
 * client is already connected, Initialize asks for the configuration at once; otherwise it waits
 * for the connect event. When the reply arrives, the received template is swapped for the matching
 * entry in the global template database, the parameters are checked by the context service, and
 * only then is the initialized event raised.
 */
using TellaDor.Services.Configurations;
using TellaDor.Services.Configurations.DB;
using Zenject;
using System.Collections.Generic;
using UnityEngine.Networking;

namespace TellaDor.Services.Orchestrator.Plugins {
	public class NetExerciseConfigurationPlugin : BaseOrchestratorPlugin, IExerciseConfigurationPlugin {
		#region Injection
		[Inject]
		private IContextService context;
		[Inject]
		private INetworkService netService;
		[Inject]
		private INetworkMessageService networkMessageService;
		#endregion

		public Dictionary<string, string> ExerciseParams { get; private set; }
		public IExerciseConfiguration ExerciseConfiguration { get; private set; }

		public override void Initialize(TellaDor.HUD.IHUDMessage progressMessage) {
			base.Initialize(progressMessage);

			// When connected, the request goes out at once with a null connection, so no
			// unsubscribe is attempted.
			if (netService.IsConnected()) {
				RequestExerciseConfiguration(null);
			} else {
				netService.OnClientConnected += RequestExerciseConfiguration;
			}
		}

		/// <summary>
		/// When reached through the connect event, this unsubscribes itself so a later reconnect
		/// does not send a second request.
		/// </summary>
		private void RequestExerciseConfiguration(NetworkConnection conn) {
			if (ObjectUtil.IsNotNull(conn)) {
				netService.OnClientConnected -= RequestExerciseConfiguration;
			}
			networkMessageService.RequestExerciseConfiguration(OnConfigurationReceived);
		}

		private void OnConfigurationReceived(IExerciseConfiguration exerciseConfiguration,
			Dictionary<string, string> exerciseParams) {
			// The configuration is stored before Initialized fires, so listeners can already read
			// both properties.
			SaveConfiguration(exerciseConfiguration, exerciseParams);
			Initialized();
		}

		private void SaveConfiguration(IExerciseConfiguration exerciseConfiguration,
			Dictionary<string, string> exerciseParams) {
			ExerciseConfiguration = exerciseConfiguration;
			ExerciseParams = exerciseParams;

			// The received template is used only for its Id; the object actually kept is the one
			// from the global template database.
			ExerciseConfiguration.ExerciseTemplate =
				globalConfiguration.ExerciseTemplatesDB[exerciseConfiguration.ExerciseTemplate.Id];
			context.ValidateParameters(ExerciseParams);
		}

		public override void Dispose() {
			ExerciseConfiguration = null;
			ExerciseParams = null;
			Disposed();
		}
	}
}
