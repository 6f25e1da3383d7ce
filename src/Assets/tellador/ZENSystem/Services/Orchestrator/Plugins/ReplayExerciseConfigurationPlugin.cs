using TellaDor.Services.Replay;
using Zenject;
using TellaDor.Services.Configurations.DB;
using System;
using System.Collections.Generic;
using System.IO;

namespace TellaDor.Services.Orchestrator.Plugins {
	/// <summary>
	/// Loads the exercise configuration and parameters from a replay file instead of the network.
	/// Initialize works synchronously: it gets the file path from the context, reads the file,
	/// checks the parameters and raises the initialized event before it returns. A missing path or
	/// an unreadable file raises the error event and then throws FileNotFoundException, so
	/// Initialized is never reached in that case.
	/// </summary>
	public class ReplayExerciseConfigurationPlugin : BaseOrchestratorPlugin, IExerciseConfigurationPlugin {
		#region Injection
		[Inject]
		private IContextService context;
		[Inject]
		private ReplayFileManager replayFile;
		#endregion

		public Dictionary<string, string> ExerciseParams { get; private set; }
		public IExerciseConfiguration ExerciseConfiguration { get; private set; }

		public override void Initialize(TellaDor.HUD.IHUDMessage progressMessage) {
			base.Initialize(progressMessage);
			DeserializeExercise();
			context.ValidateParameters(ExerciseParams);
			Initialized();
		}

		/// <summary>
		/// If the context lookup throws, the error event gets code 3 and filename stays null;
		/// File.Exists returns false for null, so code 5 is then raised as well and the method
		/// throws.
		/// </summary>
		private string ReplayFileName() {
			string filename = null;
			try {
				filename = context.GetVariableValue<string>("ReplayFilePath");
			} catch (Exception e) {
				LogError(e.Message);
				Failed(3, e.Message);
			}
			if (File.Exists(filename) == false) {
				Failed(5, string.Format("File [{0}] not found", filename));
				throw new FileNotFoundException(string.Format("File [{0}] not found", filename));
			}
			return filename;
		}

		private void DeserializeExercise() {
			var exercise = new ReplayExercise();
			var filename = ReplayFileName();
			// The instance created above is replaced by the out argument; a false return is
			// reported the same way as a missing file.
			if (replayFile.ReadExerciseConfigurationAndKeepOpen(filename, out exercise) == false) {
				Failed(5, string.Format("File [{0}] not found", filename));
				throw new FileNotFoundException(string.Format("File [{0}] not found", filename));
			}
			ExerciseConfiguration = exercise.exerciseConfiguration;
			ExerciseParams = exercise.ExerciseParams;
		}

		/// <summary>
		/// The configuration and parameters are kept; only the disposed event is raised.
		/// </summary>
		public override void Dispose() {
			Disposed();
		}
	}
}
