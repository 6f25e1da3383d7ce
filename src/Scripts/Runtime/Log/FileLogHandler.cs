/*
 * Sends each message to the base handler and also writes it to a log file. The file is named by
 * timestamp and opened lazily in the application data "logs" folder with the "tmplog" extension.
 * Close flushes the file and moves it to "Temp/" with the "smklog" extension, replacing the
 * "simuplatform" prefix with HWID. Constructing it installs it as Unity's log handler through the
 * base constructor.
 */
using System.IO;
using System;
using UnityEngine;

#pragma warning disable RefCounter001 // Class allocations

namespace TellaDor.Log {
	public class FileLogHandler : MyLogHandler, IDisposable {
		public string HWID { get; set; }

		FileStream fileStream;
		StreamWriter streamWriter;
		private string filename;
		private string _logpath;

		public FileLogHandler() {
		}

		public void Dispose() {
		}

		public override void LogFormat(LogType logType, UnityEngine.Object context, string format, params object[] args) {
			// The file is opened on the first message, so filename stays unset until something has
			// been logged.
			if(streamWriter == null) {
				Open();
			}

			base.LogFormat(logType, context, format, args);
			if(logType == LogType.Exception || logType == LogType.Error) {
				streamWriter.WriteLine(string.Format("\\n\\r**************** {0}", logType.ToString()));
			}

			//Create the log text
			if(HasTag(args)) {
				// With exactly two args, the first is a tag and the second the message, and format
				// is ignored. Example: ("AI", "ready") is written as "[time] [Log] [AI] ready".
				streamWriter.WriteLine(string.Format("[{0:yyyy/MM/dd hh:mm:ss}] [{1}] [{2}] {3}", DateTime.Now, logType, args[0], args[1]));
			} else {
				// With no args, format is written unchanged; otherwise it is expanded with
				// string.Format.
				streamWriter.WriteLine(string.Format("[{0:yyyy/MM/dd hh:mm:ss}] [{1}] {2}", DateTime.Now, logType, args == null || args.Length == 0 ? format : string.Format(format, args)));
			}

			streamWriter.Flush();
		}

		public override void LogException(Exception exception, UnityEngine.Object context) {
			if(streamWriter == null) {
				Open();
			}

			base.LogException(exception, context);
			streamWriter.WriteLine(string.Format("\\n\\r**************** {0}", LogType.Exception));
			streamWriter.WriteLine(string.Format("[{0:yyyy/MM/dd hh:mm:ss}] [{1}] {2}", DateTime.Now, LogType.Exception, exception));
			streamWriter.Flush();
		}

		private void Open() {
			filename = string.Format("simuplatform_{0:yyyyMMddhhmmss}", DateTime.Now);
			_logpath = TempLogPath();
			// If directory does not exist, create it. 
			if(!Directory.Exists(_logpath)) {
				Directory.CreateDirectory(_logpath);
			}

			string path = _logpath + "/" + StringUtils.AddExtension(filename, "tmplog");

			fileStream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite);

			streamWriter = new StreamWriter(fileStream);
		}

		/// <summary>
		/// Close file writer and move the log file to a separate folder.
		/// </summary>
		public void Close() {

			string src_path = TempLogPath();
			// Needs filename from an earlier Open, so at least one message must have been logged.
			// A null HWID simply removes the prefix.
			string localHwid = filename.Replace("simuplatform", HWID);
			string src_filename = src_path + "/" + StringUtils.AddExtension(filename, "tmplog");
			string dst_filename = "Temp/" + StringUtils.AddExtension(localHwid, "smklog");

			Debug.Log(string.Format("Moving [{0}] to [{1}]", src_filename, dst_filename));
			if (fileStream != null) {
				fileStream.Flush();
				fileStream.Close();
			}
			// Clearing the writer makes the next log call open a fresh file with a new timestamp.
			streamWriter = null;
			fileStream = null;
			// File.Move throws if the destination file already exists.
			File.Move(src_filename, dst_filename);
		}

		public static string TempLogPath() {
			return FileNamesPaths.GetApplicationDataPath() + "/logs";
		}
	}
}
