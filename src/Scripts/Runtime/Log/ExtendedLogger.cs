/*
 * Wraps a Unity Logger around a given handler. When that handler is a FileLogHandler, it keeps it
 * so HWID reaches the file name and CloseLogger can close the file.
 */
using UnityEngine;

#pragma warning disable RefCounter001 // Class allocations

namespace TellaDor.Log {
	public class ExtendedLogger : Logger, IExtendedLogger {
		public string HWID {
			get {
				return _HWID;
			}
			set {
				_HWID = value;
				if(flhandler != null) flhandler.HWID = value;
			}
		}

		private bool mustCloseLogHandler;
		private FileLogHandler flhandler;
		private string _HWID;

		public ExtendedLogger(ILogHandler logHandler) : base(logHandler) {
			if(logHandler is FileLogHandler) {
				mustCloseLogHandler = true;
				flhandler = (FileLogHandler)logHandler;
			}
		}

		public ExtendedLogger() : base(Debug.unityLogger.logHandler) {
		}

		public void CloseLogger() {
			// HWID is pushed again just before closing, because Close uses it to name the moved
			// file.
			if(flhandler != null) flhandler.HWID = HWID;
			if(mustCloseLogHandler) flhandler.Close();
		}
	}
}
