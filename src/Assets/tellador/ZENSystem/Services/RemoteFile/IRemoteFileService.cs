using System.Collections.Generic;
using TellaDor.Common.ScenarioCommon;
using TellaDor.Services.RemoteFile;

namespace TellaDor.Services {
	/// <summary>
	/// Lists, indexes and downloads the replay and telemetry files of this simulator or of another one's share
	/// (given by its IP).
	/// </summary>
	public interface IRemoteFileService : IGlobalService {
		/// <summary>Rewrites the index (Info.txt) of the simulator's replays, then calls onInfoReloaded.</summary>
		void ReloadRemoteFolderInfo(string ip, System.Action onInfoReloaded);

		/// <summary>The sessions listed in the simulator's index.</summary>
		List<SessionInfo> GetAllRemoteReplays(string ip);

		/// <summary>Copies the replay and telemetry files of the session to the local Temp folder.</summary>
		RemoteFileDownloadPaths DownloadRemoteReplay(string ip, string sid);
	}
}
