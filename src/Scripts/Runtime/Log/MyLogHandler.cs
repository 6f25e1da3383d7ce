/*
 * Forwards Unity log calls to the handler that was active before it. A message made of exactly two
 * arguments is reformatted so the first shows as a grey tag before the second.
 */
using UnityEngine;

#pragma warning disable RefCounter001 // Class allocations

namespace TellaDor.Log {
	public class MyLogHandler : ILogHandler {
		protected const string tagFormat = " <color=#8F8F8FFF>[{0}]</color> {1}";
		/// <summary>
		/// The field initializer runs before the constructor body, so this captures the previous
		/// handler before this one replaces it.
		/// </summary>
		protected ILogHandler defaultLogHandler = Debug.unityLogger.logHandler;

		public MyLogHandler() {
			Debug.unityLogger.logHandler = this;
		}
		public virtual void LogFormat(LogType logType, Object context, string format, params object[] args) {
			if (HasTag(args)) {
				format = tagFormat;
			}
			defaultLogHandler.LogFormat(logType, context, format, args);
		}

		public virtual void LogException(System.Exception exception, Object context) {
			defaultLogHandler.LogException(exception, context);
		}

		/// <summary>
		/// Two args are treated as a tag and a message; any other count is logged with the caller's
		/// format.
		/// </summary>
		protected bool HasTag(params object[] args) {
			return args.Length == 2;
		}
	}
}
