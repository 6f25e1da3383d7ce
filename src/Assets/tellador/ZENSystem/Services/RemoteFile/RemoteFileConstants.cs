/*
 * Sets the names and paths used to find, copy and list replay and telemetry files, and sorts
 * copied file paths by kind. REPLAY_PATH holds a placeholder key that is replaced by an address or
 * the local drive.
 */
using UnityEngine;

namespace TellaDor.Services.RemoteFile {
	public class RemoteFileConstants {
		public static readonly string COPY_PATH = Application.dataPath + "/../Temp/";
		public static readonly string REPLAY_PATH = "IP\\Telemetry";
		public static readonly string REPLAY_PATH_REPLACE_KEY = "IP";
		public static readonly string REPLAY_FILE_BASE = "replay_";
		public static readonly string TELEMETRY_FILE_BASE = "telemetry_";
		/// <summary>
		/// Paths containing this string count as local: they get no share prefix, and a missing
		/// folder is created.
		/// </summary>
		public static readonly string LOCAL_DIRECTORY = @"C:/";
		public static readonly string INFO_FILENAME = @"Info.txt";
		public static readonly char INFO_SEPARATOR = ';';
	}

	public class RemoteFileDownloadPaths {
		public string ReplayPath { get; private set; }
		public string TelemetryPath { get; private set; }

		/// <summary>
		/// A path is sorted by substring match; one that contains both prefixes sets both
		/// properties, and a later matching path overwrites an earlier one.
		/// </summary>
		public void AddPath(string s) {
			if (s.Contains(RemoteFileConstants.REPLAY_FILE_BASE)) {
				ReplayPath = s;
			}
			if (s.Contains(RemoteFileConstants.TELEMETRY_FILE_BASE)) {
				TelemetryPath = s;
			}
		}
	}
}
