/*
 * Lists, copies and indexes replay files in a Telemetry folder on a network share or on the local
 * drive. Each public local method calls its remote twin with the local drive string instead of an
 * address. Folder info is a text index file: WriteRemoteFolderInfo rebuilds it in a coroutine from
 * each replay file's header, and GetRemoteFolderInfo parses it back into SessionInfo records.
 * Downloads copy matching files into the project's Temp folder, and DeleteAllDownloads clears
 * replay and telemetry files from there.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TellaDor.Common.ScenarioCommon;
using TellaDor.Services.Replay;
using Zenject;

namespace TellaDor.Services.RemoteFile {
	public class RemoteFileManager {
		#region Injects

		[Inject]
		private ReplayFileManager replayFile;

		[Inject]
		private ICoroutineService coroutineService;

		[Inject]
		private IGUIService guiService;

		[Inject]
		private ILocalizationService localizationService;

		[Inject]
		private ErrorGUIControlSignal _errorGuiControlSignal;

	#endregion

		public List<FileInfo> GetLocalReplayFiles() {
			return GetRemoteReplayFiles(RemoteFileConstants.LOCAL_DIRECTORY);
		}
		public List<FileInfo> GetRemoteReplayFiles(string ip) {
			return GetFiles(GetDirectoryInfo(ip), RemoteFileConstants.REPLAY_FILE_BASE);
		}

		public RemoteFileDownloadPaths DownloadLocalReplayFile(string sid) {
			return DownloadRemoteReplayFile(RemoteFileConstants.LOCAL_DIRECTORY, sid);
		}
		public RemoteFileDownloadPaths DownloadRemoteReplayFile(string ip, string sid) {
			var paths = new RemoteFileDownloadPaths();
			// Every file whose name contains the session id is copied. A copy already in Temp is
			// reused, not replaced, yet its path is still recorded.
			foreach (var sourceFile in GetFiles(GetDirectoryInfo(ip), sid)) {
				var destFileName = RemoteFileConstants.COPY_PATH + sourceFile.Name;
				if (File.Exists(destFileName) == false) {
					sourceFile.CopyTo(destFileName);
				}
				paths.AddPath(destFileName);
			}
			return paths;
		}

		public void DeleteAllDownloads() {
			var info = new DirectoryInfo(RemoteFileConstants.COPY_PATH);
			var files = GetFiles(info, RemoteFileConstants.REPLAY_FILE_BASE);
			files.AddRange(GetFiles(info, RemoteFileConstants.TELEMETRY_FILE_BASE));
			foreach (var file in files) {
				file.Delete();
			}
		}

		public void WriteLocalFolderInfo(System.Action onRemoteFolderWritten, bool force) {
			WriteRemoteFolderInfo(RemoteFileConstants.LOCAL_DIRECTORY, onRemoteFolderWritten, force);
		}
		/// <summary>
		/// Unless force is set, an existing index with at least one valid line is kept and the
		/// callback runs synchronously.
		/// </summary>
		public void WriteRemoteFolderInfo(string ip, System.Action onRemoteFolderWritten, bool force) {
			if (force == false && GetRemoteFolderInfo(ip).Count > 0) {
				onRemoteFolderWritten();
				return;
			}
			coroutineService.StartCoroutine(this, WriteFolderInfoAsync(ip, onRemoteFolderWritten));
		}

		/// <summary>
		/// Files whose header cannot be read are skipped. One frame passes after each line written,
		/// and the writer is closed before the final frame and callback.
		/// </summary>
		private IEnumerator<float> WriteFolderInfoAsync(string ip, System.Action onFolderInfoWritten) {
			var files = GetRemoteReplayFiles(ip);
			using (var file = new StreamWriter(
				GetDirectoryPath(ip) + "/" + RemoteFileConstants.INFO_FILENAME)) {
				foreach (var info in files) {
					var header = new SessionInfo();
					if (replayFile.ReadHeaderAndClose(info.FullName, out header)) {
						// The seventh argument is the separator, placed between the six fields as
						// {6}.
						file.WriteLine("{0}{6}{1}{6}{2}{6}{3}{6}{4}{6}{5}",
							GetSessionID(info.Name),
							header.Date,
							header.Hour,
							header.StudentName,
							header.Scenery,
							header.Vehicle,
							RemoteFileConstants.INFO_SEPARATOR);
						yield return CoroutineUtils.WaitForTheNextFrame();
					}
				}
			}
			yield return CoroutineUtils.WaitForTheNextFrame();
			coroutineService.StopAllCoroutines(this);
			onFolderInfoWritten();
		}

		public List<SessionInfo> GetLocalFolderInfo() {
			return GetRemoteFolderInfo(RemoteFileConstants.LOCAL_DIRECTORY);
		}
		/// <summary>
		/// Every file whose name contains the index file name is read. Only lines that split into
		/// exactly six fields are kept, so a field holding ';' drops the whole line.
		/// </summary>
		public List<SessionInfo> GetRemoteFolderInfo(string ip) {
			var infoList = new List<SessionInfo>();
			foreach (var file in GetFiles(GetDirectoryInfo(ip), RemoteFileConstants.INFO_FILENAME)) {
				using (var sr = new StreamReader(file.FullName)) {
					while (sr.EndOfStream == false) {
						string[] info = sr.ReadLine().Split(RemoteFileConstants.INFO_SEPARATOR);
						if (info.Length == 6) {
							infoList.Add(new SessionInfo(info[0], info[1], info[2], info[3], info[4], info[5]));
						}
					}
				}
			}
			return infoList;
		}

		private DirectoryInfo GetDirectoryInfo(string ip) {
			string path = GetDirectoryPath(ip);
			// Only local folders are created; a missing share folder is left for GetFiles to
			// report.
			if (Directory.Exists(path) == false && path.Contains(RemoteFileConstants.LOCAL_DIRECTORY)) {
				Directory.CreateDirectory(path);
			}
			return new DirectoryInfo(path);
		}
		public string GetDirectoryPath(string ip) {
			var path = RemoteFileConstants.REPLAY_PATH.Replace(RemoteFileConstants.REPLAY_PATH_REPLACE_KEY, ip);
			if (ip.Contains(RemoteFileConstants.LOCAL_DIRECTORY) == false) {
				path = @"\\" + path;
			}
			return path;
		}

		/// <summary>
		/// The filter is wrapped in wildcards, so "replay_" matches "*replay_*". An IOException,
		/// which includes a missing directory, fires the error signal and gives an empty list;
		/// other exceptions propagate.
		/// </summary>
		private List<FileInfo> GetFiles(DirectoryInfo info, string filter) {
			filter = "*" + filter + "*";
			List<FileInfo> files = null;
			try {
				files = info.GetFiles(filter).ToList();
			} catch (IOException e) {
				_errorGuiControlSignal.Fire(e.Message);
			}
			return files ?? new List<FileInfo>();
		}

		/// <summary>
		/// The id is the text between the first '_' and the first '.': "replay_1234.dat" gives from
		/// 7 and length 4, so "1234". A name with no '.' gives a negative length and Substring
		/// throws.
		/// </summary>
		public static string GetSessionID(string name) {
			int from = name.IndexOf("_") + 1;
			int length = name.IndexOf(".") - from;
			return name.Substring(from, length);
		}
	}
}
