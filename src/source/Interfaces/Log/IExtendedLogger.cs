/*
 * Unity logger and log handler that can also be closed and carries a settable HWID.
 */
using UnityEngine;

namespace TellaDor.Log
{
	public interface IExtendedLogger : ILogger, ILogHandler
	{
		void CloseLogger();

		string HWID { get; set; }

	}
}
