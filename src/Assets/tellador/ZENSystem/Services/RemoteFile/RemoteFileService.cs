/*
 * Service layer over RemoteFileManager that runs share access under an impersonated logon. On
 * start-up it clears downloaded copies on PI product models, forces a rebuild of the local index
 * and reports ready only when that finishes. Synchronous remote calls keep the logon only for the
 * duration of the call, while the asynchronous reload keeps it until its completion callback runs.
 */
using TellaDor.Common.ScenarioCommon;
using TellaDor.Configuration;
using SimpleImpersonation;
using System.Collections.Generic;
using Zenject;

namespace TellaDor.Services.RemoteFile {
	public delegate void ProgressCallback(float progress);

	public class RemoteFileService : IRemoteFileService {
		#region Injection

#pragma warning disable 0649
		[Inject]
		private RemoteFileManager remoteFile;
		[Inject]
		private IContextService context;
		[Inject]
		private IConfiguration configuration;
#pragma warning restore 0649

		#endregion

		public string ServiceName { get; private set; }
		public bool IsServiceReady { get; private set; }

		public event ServiceReady OnServiceReady;
		public event ServiceInitializationFailed OnServiceFailed;

		public void GlobalInitialization() {
			if (configuration.ProductModel.IsPI) {
				remoteFile.DeleteAllDownloads();
			}
			remoteFile.WriteLocalFolderInfo(OnLocalFolderOverWritten, true);
		}

		/// <summary>
		/// The index rewrite runs in a coroutine, so the logon is disposed in the completion
		/// callback rather than here. If starting it throws, the logon is disposed and the
		/// exception rethrown.
		/// </summary>
		public void ReloadRemoteFolderInfo(string ip, System.Action onInfoReloaded) {
			var impersonation = Impersonation.LogonUser(remoteFile.GetDirectoryPath(ip), @"replay-reader", string.Empty, LogonType.NewCredentials);
			try {
				remoteFile.WriteRemoteFolderInfo(ip, () => {
					impersonation.Dispose();
					if (onInfoReloaded != null) {
						onInfoReloaded();
					}
				}, true);
			} catch {
				impersonation.Dispose();
				throw;
			}
		}
		/// <summary>
		/// The logon covers only this synchronous read and is released when the using block ends.
		/// </summary>
		public List<SessionInfo> GetAllRemoteReplays(string ip) {
			using (Impersonation.LogonUser(remoteFile.GetDirectoryPath(ip), @"replay-reader", string.Empty, LogonType.NewCredentials)) {
				return remoteFile.GetRemoteFolderInfo(ip);
			}
		}
		public RemoteFileDownloadPaths DownloadRemoteReplay(string ip, string sid) {
			using (Impersonation.LogonUser(remoteFile.GetDirectoryPath(ip), @"replay-reader", string.Empty, LogonType.NewCredentials)) {
				return remoteFile.DownloadRemoteReplayFile(ip, sid);
			}
		}

		#region Private Methods

		/// <summary>
		/// This runs after the forced local rewrite completes, so IsServiceReady stays false until
		/// the index exists.
		/// </summary>
		private void OnLocalFolderOverWritten() {
			IsServiceReady = true;
			OnServiceReady(this);
		}

		#endregion
	}
}
